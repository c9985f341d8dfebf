/*
 * Hands out short codes that do not clash with any code already known. Replaying OrderSubmitted
 * events fills a set with the codes of voucher and code items. GenerateCode then hashes the item's
 * GUID with MD5, maps the hash bytes onto a fixed alphabet, and retries with random GUIDs until
 * the result is unused. Each issued code is recorded so it cannot be issued again.
 */
#nullable enable
using System.Security.Cryptography;
using System.Text;
using ALBELOR.ES;
using ALBELOR.ContextComponents.Shop.BC.Order.Event;
using ALBELOR.Sys;

namespace ALBELOR.ContextComponents.Shop.BC.Order; 

public class VoucherCodeProvider : Projection<VoucherCodeProvider>
{
    #region Event-Handling
    void On(OrderSubmitted @event)
    {
        OrderItem[]? orderItems = @event.OrderItems;
        if (orderItems is null) return;
        foreach (OrderItem orderItem in orderItems)
        {
            var code = orderItem switch
            {
                IVoucherOrderItem voucherItem => voucherItem.VoucherInfo.Code.Code,
                ICodeOrderItem codeItem => codeItem.Code.Code,
                _ => null
            };
            if (code is not null)
                UsedCodes.Add(code);
        }
    }
    #endregion

    #region BL

    public string GenerateCode(AggregateID<OrderItem> orderItemID, int length)
    {
        Guid guid = orderItemID.ID;
        while (true)
        {
            // The first candidate depends only on the item ID, so the same ID always yields the
            // same first attempt.
            string code = GetMD5Hash(guid.CompactString(), length);
            if (!UsedCodes.Contains(code))
            {
                UsedCodes.Add(code);
                return code;
            }
            guid = Guid.NewGuid();
        }
    }
    private static string GetMD5Hash(string text, int len)
    {
        byte[] data = Encoding.UTF8.GetBytes(text);
        using var md5 = new MD5CryptoServiceProvider();
        byte[] hash = md5.ComputeHash(data);
        // len must lie between 0 and 16, the MD5 hash length; 0 selects the full 16 characters.
        if (len == 0) len = hash.Length;
        
        int charCount = CodeChars.Length;
        StringBuilder sb = new(len);
        for (var i = 0; i < len; ++i)
        {
            // The modulo maps each byte onto the 22-character alphabet; for example, byte 200 % 22
            // = 2 picks 'C'.
            char c = CodeChars[hash[i] % charCount];
            sb.Append(c);
        }
        return sb.ToString();
    }

    #endregion

    #region Fields

    private const string CodeChars = "ABCFHKLNRSTUWX23456789";

    /// <summary>
    /// Case-sensitive; filled only by replayed submissions and by GenerateCode.
    /// </summary>
    private readonly HashSet<string> UsedCodes = new();

    #endregion
}
