namespace ALBELOR.ContextComponents.Shop.BC.Order;

using System;
using ALBELOR.ES;

/// <summary>
/// TransferObject: Value object. The voucher current code and potential information like expiry date and redemption.
/// </summary>
public record VoucherInfo : ITransferObject {

    /// <summary>
    /// The voucher current code.
    /// </summary>
    public CodeInfo Code { get; init; }

    /// <summary>
    /// The date when the voucher expires.
    /// </summary>
    public DateOnly Expiry { get; init; }

    /// <summary>
    /// Uses a backing field so SetRedemption can change the date after construction, while callers
    /// outside the assembly can still only set it through init.
    /// </summary>
    DateOnly _Redemption;
    public DateOnly Redemption { get => _Redemption; init => _Redemption = value; }

    /// <summary>
    /// Voucher recipient.
    /// </summary>
    public ContactInfo? Recipient { get; }

    /// <summary>
    /// Voucher message from the purchaser.
    /// </summary>
    public string? VoucherMessage { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="VoucherInfo"/> record.
    /// </summary>
    /// <param name="codeInfo">The voucher current code.</param>
    /// <param name="expiry">The date when the voucher expires.</param>
    /// <param name="redemption">The redemption date of the voucher.</param>
    /// <param name="recipient">Voucher recipient.</param>
    /// <param name="voucherMessage">Voucher message from the purchaser.</param>
    public VoucherInfo(CodeInfo codeInfo, DateOnly expiry, DateOnly redemption = default, ContactInfo? recipient = default, string? voucherMessage = default) {
        // Recipient and VoucherMessage are get-only, so this constructor is the only place they
        // receive a value; a with-expression copies them but cannot change them.
        Code = codeInfo;
        Expiry = expiry;
        // A default redemption (DateOnly.MinValue, 0001-01-01) is what New and Default produce
        // when no redemption date is given.
        Redemption = redemption;
        Recipient = recipient;
        VoucherMessage = voucherMessage;
    }

    /// <summary>
    /// Internal method to set the redemption, triggered by handlers.
    /// </summary>
    /// <param name="redemption">The new redemption.</param>
    internal void SetRedemption(DateOnly redemption) => _Redemption = redemption;

    /// <summary>
    /// Creates a new <see cref="VoucherInfo"/> object with empty code.
    /// </summary>
    /// <param name="expiry">The date when the voucher expires.</param>
    /// <param name="redemption">The redemption date of the voucher.</param>
    public static VoucherInfo New(DateOnly expiry, DateOnly redemption = default) => new(CodeInfo.Default, expiry, redemption);

    /// <summary>
    /// Returns a <see cref="VoucherInfo"/> object that represents lack of information.
    /// </summary>
    public static VoucherInfo Default { get => new(CodeInfo.Default, default, default); }
}
