/*
 * Compiles, loads, resolves or simplifies expression text. Each path scans the text, runs
 * ExpressionParser into an ASTEmitter and takes the emitter's root expression. All of them go
 * through Parse, which wraps scanning and parsing failures with the source text. Simplify then
 * repeatedly replaces the most frequent repeated sub-expression with a lettered macro, and keeps
 * the macro form only when its text is shorter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Prilavel.RubyMath.Emitters;
using Prilavel.RubyMath.Exceptions;
using Prilavel.RubyMath.Expressions;
using Prilavel.RubyMath.Parser;
using Prilavel.RubyMath.Scanner;

namespace Prilavel.RubyMath
{
    public class RubyMathEngine
    {
        private static ASTEmitter Parse(string expression,IHelperResolver resolver,bool resolving = false,bool simplifying = false) 
        {
            var emitter = new ASTEmitter(resolver,expression,simplifying,resolving);  
            try
            {
                // Resolving input is tokenized by String with a single-quote delimiter; everything
                // else goes through Scan.
                var parser = new ExpressionParser(resolving ? new ExpressionScanner().String(expression,'\''):new ExpressionScanner().Scan(expression),emitter);
                parser.Parse();
                parser.Dispose();
            }
            catch (Exception e)
            {                
                // Only failures inside this try are wrapped; callers run GetRoot afterwards,
                // outside it.
                throw new FailedToCompileOrResolveException(expression,e);
            }
            return emitter;
        }

        public static IExpression<T> Compile<T>(string expression,IHelperResolver resolver = null)
        {
            // Blank text skips parsing and yields a constant default(T), so Compile<double>("  ")
            // evaluates to 0.
            IExpression<T> root = string.IsNullOrWhiteSpace(expression) ? Constant<T>.New(default(T)) : Parse(expression,resolver).GetRoot<T>();
            return root;            
        }

        public static IExpression<T> LoadAndCompile<T>(string fileName,IHelperResolver resolver = null)
        {
            // Unlike Compile, there is no blank-text check here; an empty file goes straight to
            // the parser.
            return Parse(File.ReadAllText(fileName),resolver).GetRoot<T>();                        
        }

        public static IExpression LoadAndCompile(string fileName,IHelperResolver resolver = null)
        {
            return Parse(File.ReadAllText(fileName),resolver).GetRoot();
        }
        
        public static IExpression Compile(string expression,IHelperResolver resolver = null)
        {
            return  string.IsNullOrWhiteSpace(expression) ? Constant<object>.New(null) : Parse(expression,resolver).GetRoot();           
        }

        public static IExpression<string> Resolve(string source, IHelperResolver resolver = null)
        {
            return Parse(source,resolver,true).GetRoot<string>();
        }

        public static string Simplify(string source,bool resolving = false)
        {
            var root = Parse(source,new SimplifyingHelperResolver(),resolving,true).GetRoot();
            var macros = new List<IExpression>();
            var current = root;
            while(true)
            {
                var lister = new SubExpressionLister();
                current.Visit(lister);
                // Candidates are sorted by length, grouped by text, then ordered by count. The
                // sorts are stable and groups keep first-seen order, so the most frequent text
                // wins and ties go to the longest.
                var biggest = (from s in lister.List
                              orderby s.Length descending
                              group s by s
                                  into g
                                  orderby g.Count() descending
                                  select g).FirstOrDefault();
                // Stops when nothing repeats, meaning the top candidate occurs only once or there
                // is none.
                if (biggest == null || biggest.Count() == 1) break;
                // Macro letters come from the macro count, giving A, B, C, and so on. Every node
                // whose text equals the chosen text is replaced.
                current = current.Visit(new Replacer(biggest.First(),new Macro(((char) ('A' + macros.Count)).ToString())));
                macros.Add(new Macro(string.Format("{0} => {1}", (char)('A' + macros.Count), biggest.First())));                
            }
            if (macros.Count > 0)
            {
                var newExpression = new Multiline<object>(macros.Union(new[] {current}).ToArray());
                // Macro definitions plus the rewritten tree replace the original only when the
                // combined text is shorter.
                if (newExpression.ToString().Length < root.ToString().Length)
                    root = newExpression;
            }
            // When resolving, a root that is neither a Concat nor a string constant is wrapped as
            // @(...). A string constant returns its value, and anything else returns its text.
            var retVal = resolving && root is Concat == false && root is Constant<string> == false ?
                    string.Format("@({0})", root) :
                        root is Constant<string> ?
                            (root as IExpression<string>).GetResult(null) : root.ToString();
            return retVal;
        }

        public class Macro : Expression
        {
            private readonly string _toString;

            public Macro(string toString)
            {
                _toString = toString;
            }

            /// <summary>
            /// Only its text matters, as a placeholder name or an "A =&gt; text" definition;
            /// evaluating it throws NotSupportedException.
            /// </summary>
            public override object GetResultAsObject(IContext context)
            {
                throw new NotSupportedException();
            }

            public override Type ResultType
            {
                get{return typeof(object);}
            }

            public override string ToString()
            {
                return _toString;
            }
        }

        class SubExpressionLister : IExpressionModifier
        {
            private readonly List<string> _list = new List<string>();
            public IEnumerable<string> List
            {
                get{return _list;}
            }

            public IExpression Modify(IExpression source)
            {
                // Only double-valued binary expressions and IFunction nodes are recorded. Nodes
                // are returned unchanged, so the tree is not altered.
                if (source is BinaryExpression<double, double> || source is IFunction)
                    _list.Add(source.ToString());
                return source;
            }
        }
        
        class Replacer : IExpressionModifier
        {
            private readonly string _find;
            private readonly IExpression _newValue;

            public Replacer(string find, IExpression newValue)
            {
                _find = find;
                _newValue = newValue;
            }

            public IExpression Modify(IExpression source)
            {
                // Matching is by text alone, so any node that prints the same as the target is
                // replaced, whatever its type.
                if (source.ToString() == _find) return _newValue;
                return source;
            }
        }
    }
}
