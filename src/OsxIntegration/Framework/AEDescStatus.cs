/*
 * Names the result codes that a native descriptor call can return; zero means success.
 */
namespace OsxIntegration.Framework
{
	internal enum AEDescStatus
	{
        Ok = 0,
        NotAEDesc = -1704,
        MemoryFull = -108,
        WrongDataType = -1703,
        ReplyNotArrived = -1718,
        CoercionFail = -1700,
        DescRecordNotFound = -1701,
	}

}
