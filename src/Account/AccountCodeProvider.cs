/*
 * Issues random account codes made of three space-separated three-digit groups. It skips any code
 * already seen in an AccountRegistered event or already handed out by GetCode.
 */
using ALBELOR.ContextComponents.Shop.BC.Account.Event;
using ALBELOR.ES;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace ALBELOR.ContextComponents.Shop.BC.Account
{
    public class AccountCodeProvider : Projection<AccountCodeProvider>
    {
        #region private

        readonly HashSet<string> UsedCodes = new();

        #region Event Handlers

        void On(AccountRegistered @event)
        {
            UsedCodes.Add(@event.AccountCode);
        }

        #endregion

        #endregion

        #region public

        public string GetCode()
        {
            while( true )
            {
                // GetInt32(999) yields 0 to 998, so each group runs from "000" to "998", for
                // example "042 917 003".
                var code = string.Join(' ', Enumerable.Range(0, 3).Select(_ => RandomNumberGenerator.GetInt32(999).ToString("000")));
                if( !UsedCodes.Contains(code) )
                {
                    // The code is reserved at once, so a second call cannot return it even before
                    // its AccountRegistered event is handled.
                    UsedCodes.Add(code);
                    return code;
                }
            }
        }
        #endregion
    }
}
