/*
 * Contract for listing files whose extensions break the validation rules.
 */
using System.IO;
using System.Collections.Generic;

namespace Zentato.Publisher.Validator.Interfaces
{
    interface IValidator
    {
        List<FileInfo> GetInvalidSystemFilesFrom(int componentId, List<FileInfo> files);
    }
}
