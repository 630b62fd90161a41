/*
 * Publication entity whose active flag is fixed at construction and read-only.
 */
namespace SelroLin.Model.Publications.Entities
{
    public class Publication
    {
        public bool Active { get; }
        public Publication(bool active)
        {
            this.Active = active;
        }

    }
}
