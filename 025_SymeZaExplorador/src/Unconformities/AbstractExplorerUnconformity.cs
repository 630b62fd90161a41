/*
 * Base for explorer unconformities whose write-only properties each pass the given value to
 * AddTranslated under their own message key. Setting ItemID, ItemPath, FilePath or ParentPath
 * therefore adds that detail to the unconformity.
 */
using SymeZa.Unconformity;

namespace SymeZa.Explorador.Unconformities
{
    public abstract class AbstractExplorerUnconformity : AbstractUnconformity
    {
        protected AbstractExplorerUnconformity()
            : base()
        {

        }

        /// <summary>
        /// Setter only; the value cannot be read back through these properties.
        /// </summary>
        public string ItemID
        {
            set
            {
                this.AddTranslated("msg_item_id", value);               
            }
        }

        public string ItemPath
        {
            set
            {
                this.AddTranslated("msg_item_path", value);
            }
        }

        public string FilePath
        {
            set
            {
                this.AddTranslated("msg_file_path", value);
            }
        }

        public string ParentPath
        {
            set
            {
                this.AddTranslated("msg_parent_path", value);
            }
        }  
    }
}
