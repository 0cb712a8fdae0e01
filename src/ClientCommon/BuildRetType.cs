/*
 * Result codes of territory building requests. Values run from 0 in declared order, success being
 * 0 and the rest 1 through 14, so inserting or reordering a member renumbers every member after
 * it.
 */
namespace ClientCommon
{
    /// <summary>
    /// The territory (building) server's result codes.
    /// </summary>
    public enum BuildRetType
    {
        mybuildRetType_success = 0,
        mybuildRetType_overExist,
        mybuildRetType_overLimit,
        mybuildRetType_buildLimit,
        mybuildRetType_notFind,
        mybuildRetType_buildQueueError,
        mybuildRetType_buildError,
        mybuildRetType_jsonError,
        mybuildRetType_paraError,
        mybuildRetType_zuanshi,
        mybuildRetType_sqlerror,
        mybuildRetType_guideClosed,
        mybuildRetType_noBuildJson,
        mybuildRetType_noBuildTaskJson,
        mybuildRetType_roleDataError,
    }
}
