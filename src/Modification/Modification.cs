/*
 * Keeps a shop modification's lifecycle as an event-sourced aggregate: each command handler checks
 * the current flags, then yields exactly one event, and Apply folds events back into those flags.
 * The guards are only correct if every earlier event has been applied before the next command is
 * handled. The records carry discount and fee data with an inclusive date window, plus defaults
 * and an auto-application time rule.
 */
using System;
using System.Collections.Generic;
using ALBELOR.ContextComponents.Shop.BC.Modification.Command;
using ALBELOR.ContextComponents.Shop.BC.Modification.Event;
using ALBELOR.ES;
using ALBELOR.MQ;
using ALBELOR.Sys;
using Newtonsoft.Json;

namespace ALBELOR.ContextComponents.Shop.BC.Modification;

public class Modification
	:
	AggregateRoot<Modification>
{
	/// <summary>
	/// Set only by ModificationOpened; OpenModification requires it false, while every other
	/// command requires it true.
	/// </summary>
	private bool IsExisting;
	private bool IsDisabled;
	private bool IsClosed;


	/// <summary>
	/// Rejects a default ID, an already existing modification, or a closed one, so a modification
	/// can be opened only once.
	/// </summary>
	private IEnumerable<IInfrastructureEvent> On(OpenModification cmd)
	{
		ValidationHelper.AssertNotDefaultDoesntExistAndNotClosed(cmd.ID, IsExisting, IsClosed);

		yield return new ModificationOpened(cmd.ID, cmd.Info);
	}

	/// <summary>
	/// Change, Enable, Disable and Close share one guard, so once closed, every further command
	/// fails, including a second close.
	/// </summary>
	private IEnumerable<IInfrastructureEvent> On(ChangeModification cmd)
	{
		ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsClosed);

		yield return new ModificationChanged(cmd.ID, cmd.Info);
	}

	private IEnumerable<IInfrastructureEvent> On(EnableModification cmd)
	{
		ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsClosed);

		yield return new ModificationEnabled(cmd.ID);
	}

	private IEnumerable<IInfrastructureEvent> On(DisableModification cmd)
	{
		ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsClosed);

		yield return new ModificationDisabled(cmd.ID);
	}

	private IEnumerable<IInfrastructureEvent> On(CloseModification cmd)
	{
		ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsClosed);

		yield return new ModificationClosed(cmd.ID);
	}

	/// <summary>
	/// Only flags are updated here; ModificationChanged touches none, and any unlisted event type
	/// throws.
	/// </summary>
	public override void Apply(IEvent @event)
	{
		switch (@event)
		{
			case ModificationOpened:
				IsExisting = true;
				break;
			case ModificationEnabled:
				IsDisabled = false;
				break;
			case ModificationDisabled:
				IsDisabled = true;
				break;
			case ModificationClosed:
				IsClosed = true;
				break;
			case ModificationChanged:
				break;
			default:
				throw new NotImplementedException();
		}
	}
}

public abstract record BaseModificationInfo
	(
		string Group,
		LocalizableString Title,
		IModificationRestriction Modifyable,
		IAutoApplicationRestriction[] AutoApplicationRestrictions,
		Alteration Alteration,
		DateOnly StartDate,
		DateOnly EndDate
	)
	:
	ITransferObject
{
	/// <summary>
	/// Both bounds are inclusive; if StartDate equals EndDate, only that single date is valid.
	/// </summary>
	public bool IsValid(DateOnly date) => date >= StartDate && date <= EndDate;
}

public record DiscountModificationInfo
	(
		string Group,
		LocalizableString Title,
		IModificationRestriction Modifyable,
		IAutoApplicationRestriction[] AutoApplicationRestrictions,
		Alteration Alteration,
		DateOnly StartDate,
		DateOnly EndDate,
		CouponInfo CouponInfo
	)
	:
	BaseModificationInfo(Group, Title, Modifyable, AutoApplicationRestrictions, Alteration, StartDate, EndDate)
{
	/// <summary>
	/// Expression-bodied, so each read builds a new instance with a window from today to today plus
	/// 14 days and null restriction and coupon.
	/// </summary>
	public static DiscountModificationInfo Default =>
		new(string.Empty, LocalizableString.T(), null, Array.Empty<IAutoApplicationRestriction>(), AbsoluteAlteration.Default(ModificationType.Discount), Time.Today, Time.Today.AddDays(14), null);
}

public record FeeModificationInfo
	(
		string Group,
		LocalizableString Title,
		IModificationRestriction Modifyable,
		IAutoApplicationRestriction[] AutoApplicationRestrictions,
		Alteration Alteration,
		DateOnly StartDate,
		DateOnly EndDate
	) : BaseModificationInfo(Group, Title, Modifyable, AutoApplicationRestrictions, Alteration, StartDate, EndDate)
{
	public static FeeModificationInfo Default =>
		new(string.Empty, LocalizableString.T(), null, Array.Empty<IAutoApplicationRestriction>(), AbsoluteAlteration.Default(ModificationType.Fee), Time.Today, Time.Today.AddDays(14));
}

public record AutoApplicationTimeRestriction(TimeSpan TimeSpan, bool AllowedInFrontend, bool AllowedInBackend)
	: IAutoApplicationRestriction
{
	public static AutoApplicationTimeRestriction Default() => new(TimeSpan.FromHours(24), true, false);

	/// <summary>
	/// A time 23 hours ahead fails under the 24-hour default, since it must lie beyond now plus
	/// TimeSpan.
	/// </summary>
	public bool IsModifyable(LocalDateTime dateTime) => dateTime > Time.NowLocal.Add(TimeSpan);
}

public record CouponInfo
	(
		string ActivationCode,
		AggregateID<ProductCatalog.Product> ProductID
	)
	:
	ITransferObject;
