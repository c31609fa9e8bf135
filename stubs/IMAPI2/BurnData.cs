// Stand-in for IMAPI2.Interop's progress types: the burn progress that the IMAPI2 data writer
// reports (IMAPI_FORMAT2_DATA_WRITE_ACTION is Windows' IMAPI2 enumeration, same values).
namespace IMAPI2.Interop
{
    public enum IMAPI_FORMAT2_DATA_WRITE_ACTION
    {
        IMAPI_FORMAT2_DATA_WRITE_ACTION_VALIDATING_MEDIA = 0,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_FORMATTING_MEDIA = 1,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_INITIALIZING_HARDWARE = 2,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_CALIBRATING_POWER = 3,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_WRITING_DATA = 4,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_FINALIZATION = 5,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_COMPLETED = 6,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_VERIFYING = 7
    }

    public enum BURN_MEDIA_TASK
    {
        BURN_MEDIA_TASK_WRITING
    }

    public class BurnData
    {
        public BURN_MEDIA_TASK task;
        public IMAPI_FORMAT2_DATA_WRITE_ACTION currentAction;
        public long startLba;
        public long sectorCount;
        public long lastWrittenLba;
        public long remainingTime;
        public long totalTime;
    }
}
