/*
 * Schedule kinds for an SMS, from once to yearly, plus a separate Create value.
 */
using System.Xml.Serialization;
using Daltalor.NewCall.History;

namespace Daltalor.Client
{
    public enum ScheduledSmsInfoType
    {
        once,
        daily,
        weekly,
        monthly,
        yearly,
        Create
    }
}
