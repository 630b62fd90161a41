/*
 * Contract for reading stored values by their string id.
 */
namespace Symeza.RepositoryReader
{
  public interface IRepository
  {
    object GetValue(string id);
  }

}
