using System;

namespace Galmeria.Phoenix.BusinessLogic.CloudServices
{
    /// <summary>
    /// Marks a request-reply operation of a service contract.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class SkipQueueAttribute : Attribute
    {
    }
}
