/*
 * Plain holder that pairs a directory name with a list of extensions; the empty constructor leaves
 * Extensions null.
 */
using System.Collections.Generic;

namespace Zentato.Publisher.Model.Commom.Entities
{
    public class Directori
    {
        public string DirectoryName { get; set; }
        public List<string> Extensions { get; set; }

        public Directori()
        {
        }
    }
}
