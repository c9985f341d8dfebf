using System;
using ALBELOR.ES;
using ALBELOR.MQ;
// ReSharper disable PossibleMultipleEnumeration

namespace ALBELOR.ContextComponents.Shop.BC.ExpirationDate;

/// <summary>
///  <para>The expiration date is a stopgap aggregate that is used, since we have no actual product aggregate yet.</para>
/// </summary>
public class ExpirationDate : AggregateRoot<ExpirationDate>
{

  private bool IsExisting;

  /// <summary>
  ///   <para>The aggregate has no set default, so it has to be initialized with a command to set its value.</para>
  /// </summary>
  private IEnumerable<IInfrastructureEvent> On(Command.SetExpirationDate cmd)
  {
    // Validation runs before the event is yielded, so an invalid info produces no event.
    cmd.Info.AssertValidInfo(ID);

    yield return new Event.ExpirationDateSet(ID, cmd.Info, cmd.DefaultSetting);
  }

  /// <summary>
  /// Only ExpirationDateSet is accepted, and it changes no state here; any other event type throws
  /// NotSupportedException.
  /// </summary>
  public override void Apply(IEvent @event)
  {
    switch (@event)
    {

      case Event.ExpirationDateSet:
        break;

      default:
        throw new NotSupportedException();
    }
  }

}
