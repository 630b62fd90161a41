using System.Linq;

namespace Prilavel.RubyMath.Expressions
{
    /// <summary>
    /// A membership test, seen by the ternary rewrites that build a switch.
    /// </summary>
    public interface IIn
    {
        IExpression Search { get; }
        IExpression[] List { get; }
    }
}

namespace Prilavel.RubyMath.Expressions.Logical
{
    /// <summary>
    /// "x in [a, b]": true when the searched value equals one of the list's values.
    /// </summary>
    public class In : Expression<bool>, IIn
    {
        private In(IExpression search, IExpression[] list)
        {
            Search = search;
            List = list;
        }

        public IExpression Search { get; private set; }
        public IExpression[] List { get; private set; }

        public override bool GetResult(IContext context)
        {
            var value = Search.GetResultAsObject(context);
            return List.Any(item => Equals(value, item.GetResultAsObject(context)));
        }

        /// <summary>
        /// The searched value is cast to the type of the list's elements.
        /// </summary>
        public static IExpression<bool> New(IExpression search, IExpression list)
        {
            var elements = ((IEnumerableExpression) list).Elements.ToArray();
            return new In(CastTo(elements[0].ResultType, search), elements);
        }

        public override IExpression Visit(IExpressionModifier modifier)
        {
            var search = Search.Visit(modifier);
            var list = List.Select(e => e.Visit(modifier)).ToArray();
            return modifier.Modify(search == Search && list.SequenceEqual(List) ? this : new In(search, list));
        }

        public override string ToString()
        {
            return string.Format("{0} in [{1}]", Search.ToStringAsElement(), string.Join(", ", List.AsEnumerable()));
        }
    }
}
