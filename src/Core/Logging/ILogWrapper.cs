/*
 * Single-method sink to which the positioner reports caught exceptions with a message.
 */
using System;

namespace caltevia.Common.Core.Logging
{
    public interface ILogWrapper
    {
        void Error(Exception exception, string message);
    }
}
