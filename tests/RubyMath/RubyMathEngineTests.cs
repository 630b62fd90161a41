using System;
using System.IO;
using Prilavel.RubyMath;
using Prilavel.RubyMath.Emitters;
using Prilavel.RubyMath.Exceptions;
using Prilavel.RubyMath.Expressions;
using Prilavel.RubyMath.Expressions.Arithmetic;
using Prilavel.RubyMath.Expressions.Context;
using Xunit;

namespace Tests.RubyMath
{
    public class RubyMathEngineTests
    {
        /// <summary>
        /// $w$ is the variable w of the context, $name$ a fixed text; other helpers are unknown.
        /// </summary>
        private class Resolver : HelperResolverBase
        {
            protected override IExpression CreateExpression(string helper)
            {
                if (helper == "$w$") return new Get<double>("w");
                return helper == "$name$" ? Constant<string>.New("oak") : null;
            }

            protected override IExpression CreateExpression(string prefix, string sufix, IExpression<string> helper)
            {
                return null;
            }
        }

        private static DefaultContext Context(double x)
        {
            var context = new DefaultContext();
            context.Set("x", x);
            context.Set("w", 600.0);
            return context;
        }

        private static object Evaluate(string formula, double x = 3)
        {
            return RubyMathEngine.Compile(formula, new Resolver()).GetResultAsObject(Context(x));
        }

        [Fact]
        public void CompilesAndEvaluatesAFormulaAgainstTheContext()
        {
            var context = Context(4);
            var formula = RubyMathEngine.Compile<string>(
                "# a block\n y = max(x, 2) * 3 + 2 ^ 2 % 3; Y => y + 1; y > 10 && !(x in [1, 2]) ? concat('y=', Y) : 'small'");
            Assert.Equal("y=14", formula.GetResult(context));
            Assert.Equal(13.0, context.Get<double>("y"));
        }

        [Fact]
        public void ResolvesATemplateThroughTheHelperResolver()
        {
            var template = RubyMathEngine.Resolve("Door $name$ @(x / 2) x $w$ mm{ (@(missing + 1))}", new Resolver());
            Assert.Equal("Door oak 1.5 x 600 mm", template.GetResult(Context(3)));
            Assert.Equal("Door oak 2 x 600 mm", template.GetResult(Context(4)));
        }

        [Fact]
        public void SimplifiesARepeatedSubexpressionIntoAMacro()
        {
            var simplified = RubyMathEngine.Simplify("sin(x)*2 + sin(x)/3 + sin(x)^2");
            Assert.Equal("A => sin(x); A*2+A/3+A^2", simplified);
            Assert.Equal((double) Evaluate("sin(x)*2 + sin(x)/3 + sin(x)^2"), (double) Evaluate(simplified), 10);
            Assert.Equal("dsin(a)", RubyMathEngine.Simplify("sin(dtr(a))"));
            Assert.Equal("@($w$) mm", RubyMathEngine.Simplify("$w$ mm", true));
        }

        [Fact]
        public void LoadsAndCompilesAFormulaFile()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "def area(a, b)\n  a * b\nend;\narea(x, 2) + 1");
            try
            {
                Assert.Equal(7.0, RubyMathEngine.LoadAndCompile<double>(file).GetResult(Context(3)));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AFormulaThatDoesNotBuildIsNamedInTheError()
        {
            var error = Assert.Throws<FailedToCompileOrResolveException>(() => RubyMathEngine.Compile("1 + * 2"));
            Assert.Contains("1 + * 2", error.Message);
            Assert.Contains("Unexpected token Times", error.Message);
            Assert.Throws<FailedToCompileOrResolveException>(() => RubyMathEngine.Compile("foo(1)"));
            Assert.Throws<FailedToCompileOrResolveException>(() => RubyMathEngine.Compile("floor(1, 2)"));
            Assert.IsType<NotSupportedException>(Assert.Throws<FailedToCompileOrResolveException>(() => RubyMathEngine.Resolve("$other$", new Resolver())).InnerException);
            Assert.Throws<FailedToCompileOrResolveException>(() => RubyMathEngine.Resolve("@(1 + 2", new Resolver()));
        }

        [Fact]
        public void OperatorsFollowPrecedenceAndAssociativity()
        {
            Assert.Equal(14.0, Evaluate("2 + 3 * 4"));
            Assert.Equal(20.0, Evaluate("(2 + 3) * 4"));
            Assert.Equal(3.0, Evaluate("10 - 4 - 3"));
            Assert.Equal(2.0, Evaluate("16 / 4 / 2"));
            Assert.Equal(512.0, Evaluate("2 ^ 3 ^ 2"));
            Assert.Equal(true, Evaluate("1 + 1 == 2 && 3 < 2 || !false"));
            Assert.Equal(4.25, Evaluate("3,25 + 1"));
            Assert.Equal(4.05, Evaluate("3,05 + 1"));
            Assert.Equal(25.0, Evaluate("max(3,25)"));
            Assert.Equal(2.0, Evaluate("average([1, 2, 3])"));
        }

        [Fact]
        public void OperandsAreCastBetweenNumberBoolAndString()
        {
            Assert.Equal(6.0, Evaluate("'3' * 2"));
            Assert.Equal(true, Evaluate("'TRUE' && true"));
            Assert.Equal(false, Evaluate("1 && true"));
            Assert.Equal(1.0, RubyMathEngine.Compile<double>("true").GetResult(null));
            Assert.Equal("1.5", RubyMathEngine.Compile<string>("x / 2").GetResult(Context(3)));
            Assert.Equal("ab", Evaluate("'a' + 'b'"));
            Assert.Equal(true, Evaluate("w == '600'"));
        }

        [Fact]
        public void ASimplifiedFormulaKeepsItsGroupingAndItsBranches()
        {
            foreach (var formula in new[] { "x/(x*w)", "x/(w%7)", "10%(x*2)", "x*(w%7)", "sin(x) > 0 ? 1 : (sin(x) > 0 || x < 0 ? 2 : 3)" })
                Assert.Equal((double) Evaluate(formula, -3), (double) Evaluate(RubyMathEngine.Simplify(formula), -3), 10);
        }

        [Fact]
        public void NodesAreSimplifiedWhileTheTreeIsBuilt()
        {
            Assert.IsType<Constant<double>>(RubyMathEngine.Compile("sin(0) + 4 / 2 * 1"));
            Assert.IsType<Get<double>>(RubyMathEngine.Compile("(x + 0) * 1"));
            Assert.IsType<Get<double>>(RubyMathEngine.Compile("1 < 2 ? x : 0"));
            Assert.Equal(5, Assert.IsType<Cumulative>(RubyMathEngine.Compile("$w$*2 + $w$*3", new Resolver())).Factor);
            var doubled = Assert.IsType<Cumulative>(RubyMathEngine.Compile("$w$*2", new Resolver()));
            Assert.Equal(3000.0, doubled.Mul((Constant<double>) Constant<double>.New(2.5)).GetResult(Context(3)));

            var select = RubyMathEngine.Compile("$w$ == 1 ? 'a' : $w$ == 600 ? 'b' : 'c'", new Resolver());
            Assert.IsAssignableFrom<ISwitch>(select);
            Assert.Equal("b", select.GetResultAsObject(Context(3)));
        }

        [Fact]
        public void IfTakesTheFirstBranchWhoseConditionHolds()
        {
            const string formula = "if x > 5 'big' elsif x > 2 'mid' else 'small' end";
            Assert.Equal("big", Evaluate(formula, 6));
            Assert.Equal("mid", Evaluate(formula, 3));
            Assert.Equal("small", Evaluate(formula, 1));
            Assert.Equal(1.0, Evaluate("if x > 2 1 end", 3));
            Assert.Equal(0.0, Evaluate("if x > 2 1 end", 1));
        }

        [Fact]
        public void DefinedMethodsAreInlinedWithTheirArguments()
        {
            var inlined = RubyMathEngine.Compile("def twice(a) (a + 1) * 2 end; twice(x)");
            Assert.DoesNotContain("a", inlined.ToString());
            Assert.Equal(8.0, inlined.GetResultAsObject(Context(3)));
            Assert.Equal("yes!", Evaluate("def f(n: number, s: string): string if n > 1 concat(s, '!') else 'no' end end; f(x, 'yes')"));
            Assert.Equal("oak-g", Evaluate("def g(s: string): string concat(s, '-g') end; g($name$)"));
            Assert.Throws<FailedToCompileOrResolveException>(() => RubyMathEngine.Compile("def twice(a) a * 2 end; twice(1, 2)"));
        }
    }
}
