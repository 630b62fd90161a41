namespace Zentato.Entities
{
    /// <summary>
    /// Plugin of a system product, known by the product that gives the right to use it.
    /// </summary>
    public class SystemPlugin
    {
        public int UseRightProductId { get; set; }
    }
}
