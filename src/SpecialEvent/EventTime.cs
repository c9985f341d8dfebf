/*
 * Gives one start time and its duration within an event day.
 */
using ALBELOR.ES;
using System;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent
{
    public record EventTime(
        TimeOnly Start,
        TimeSpan Duration) : ITransferObject
    {  
    }
}
