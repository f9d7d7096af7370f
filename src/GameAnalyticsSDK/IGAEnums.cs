/*
 * Enumerations for event parameters: error severity, gender, resource flow direction and
 * progression status, each beginning with an Undefined member.
 */
namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity
    {
        Undefined,
        Debug, 
        Info,
        Warning,
        Error,
        Critical
    }

    public enum GAGender
    {
        Undefined,
        male,
        female
    }

    public enum GAResourceFlowType
    {
        Undefined,
        Source, 
        Sink
    }

    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }
}
