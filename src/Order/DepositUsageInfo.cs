/*
 * Immutable value record pairing an identifier with a decimal amount.
 */
#nullable enable
using System.Diagnostics.CodeAnalysis;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order; 

public record DepositUsageInfo(AggregateID<decimal> ID, decimal Amount); 
