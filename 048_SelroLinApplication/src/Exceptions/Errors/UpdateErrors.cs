/*
 * Error codes for failing to get, find or finalize updates, plus unhandled.
 */
namespace SelroLin.Application.Exceptions.Errors;

public enum UpdateErrors
{
    ErrorGettingUpdates,
    NoUpdatesAvailable,
    ErrorFinalizingUpdate,
    UnhandledError,
}
