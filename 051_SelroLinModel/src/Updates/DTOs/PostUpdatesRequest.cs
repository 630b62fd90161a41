/*
 * Request body wrapping a list of update records to post.
 */
using System.Collections.Generic;

namespace SelroLin.Model.Updates.DTOs
{
    public class PostUpdatesRequest
    {
        public List<UpdatePostRequest> Updates { get; set; }

        public PostUpdatesRequest() { }
    }
}
