/*
 * Declares an asynchronous sink that accepts any object as log data.
 */
using System.Threading.Tasks;

namespace SelroLin.Data.Abstractions.Repositories
{
    public interface ILogSinkRepository
    {
        Task SendLogAsync(object logData);
    }
}
