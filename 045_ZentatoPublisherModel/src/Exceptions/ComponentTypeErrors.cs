/*
 * Failure reasons for component type requests, numbered implicitly from InvalidRequest at 0.
 */
namespace Zentato.Publisher.Model.Exceptions
{
    public enum ComponentTypeErrors
    {
        InvalidRequest,

        InvalidComponentId,

        ComponentTypeNotFound,

        InvalidComponentTypeId,

        InvalidProductId
    }
}
