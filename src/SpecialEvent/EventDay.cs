/*
 * Groups the event times held on a single calendar date.
 */
using ALBELOR.ES;
using System;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent
{
    public record EventDay(
        DateOnly Date,
        EventTime[] EventTimes) : ITransferObject
    {
    }
}
