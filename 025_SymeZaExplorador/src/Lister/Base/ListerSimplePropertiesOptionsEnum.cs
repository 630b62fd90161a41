namespace SymeZa.Explorador.Lister.Base
{
	/// <summary>
	/// The fixed properties a template can list; each name is also its translation key and the
	/// value the serializer writes.
	/// </summary>
	public enum ListerSimplePropertiesOptionsEnum
	{
		Image,
		ID,
		Abbreviation,
		Description,
		Width,
		Height,
		Depth,
		Dimension,
		ModelPath,
		CompleteReference,
		Price,
		MeasureUnity
	}
}
