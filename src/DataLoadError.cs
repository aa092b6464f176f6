/*
 * Kinds of data-load failure; Unknown is value zero, the default.
 */
using UnityEngine;

public enum DataLoadError 
{ 
    Unknown, 
    NoInternetConnection,
    DataPatchFailed,
    ClosedServer,
    RetryChainFailed
}
