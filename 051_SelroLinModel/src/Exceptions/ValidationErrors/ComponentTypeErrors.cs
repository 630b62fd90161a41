/*
 * Error codes for component type queries, written by name in ComponentTypeGetResponse;
 * InvalidRequest is 0.
 */
namespace SelroLin.Model.Exceptions.ValidationErrors

{
    public enum ComponentTypeErrors

    {

        InvalidRequest,

        InvalidComponentId,

        ComponentTypeNotFound,

        InvalidComponentTypeId,

        InvalidProductId,

        UnknownError

    }

}
