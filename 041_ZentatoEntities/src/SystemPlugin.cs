namespace Zentato.Entities
{
    /// <summary>
    /// Plugin of a system product, known by the product that gives the right to use it.
    /// </summary>
    public class SystemPlugin
    {
        public int Id { get; set; }

        public int UseRightProductId { get; set; }

        public string UseRightErpCode { get; set; }
    }
}
