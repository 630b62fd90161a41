namespace Prilavel.RubyMath.Expressions.Converters
{
	/// <summary>
	/// Presents any expression as IExpression&lt;object&gt; by boxing its result. Printing and
	/// equality defer to the content.
	/// </summary>
	public class ObjectEnvelope : Expression<object>
	{
		private readonly IExpression _content;

		public ObjectEnvelope(IExpression content)
		{
			_content = content;
		}

		public override object GetResult(IContext context)
		{
			return _content.GetResultAsObject(context);
		}

		public override IExpression Visit(IExpressionModifier modifier)
		{
			var content = _content.Visit(modifier);
			// Unchanged content keeps this envelope instance.
			var newResult = content.Equals(_content) ? this : new ObjectEnvelope(content);
			return modifier.Modify(newResult);
		}

		public override string ToString()
		{
			return _content.ToString();
		}

		public override bool Equals(object obj)
		{
			var asObj = obj as ObjectEnvelope;
			return asObj != null && asObj._content.Equals(_content);
		}
	}
}
