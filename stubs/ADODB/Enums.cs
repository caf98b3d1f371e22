// Stands in for ADO's enumerations: the members the samples and the VirtualData library use.
namespace ADODB
{
    /// <summary>
    /// Field.Type here gives just five of these; ADO's also gives others, such as adLongVarWChar.
    /// </summary>
    public enum DataTypeEnum
    {
        adInteger = 3,
        adDouble = 5,
        adDate = 7,
        adBSTR = 8,
        adChar = 129,
        adWChar = 130,
        adVarChar = 200,
        adLongVarChar = 201,
        adVarWChar = 202,
        adLongVarWChar = 203,
        adLongVarBinary = 205
    }

    public enum ExecuteOptionEnum
    {
        adOptionUnspecified = -1,
        adExecuteNoRecords = 128
    }

    public enum CommandTypeEnum
    {
        adCmdText = 1
    }

    public enum SearchDirectionEnum
    {
        adSearchForward = 1
    }

    public enum PositionEnum
    {
        adPosEOF = -3
    }

    public enum CursorLocationEnum
    {
        adUseClient = 3
    }

    public enum CursorTypeEnum
    {
        adOpenStatic = 3
    }

    public enum LockTypeEnum
    {
        adLockOptimistic = 3
    }
}
