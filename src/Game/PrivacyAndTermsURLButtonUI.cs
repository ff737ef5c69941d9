/*
 * Two URL buttons that each supply a localized link through ScriptLocalization: one supplies the
 * privacy policy address, the other the terms address.
 */
using I2.Loc;

namespace Game
{
    public class PrivacyURLButtonUI : URLButtonUI
    {
        public override string URL
        {
            get
            {
                return ScriptLocalization.privacy_policy_url;
            }
        }
    }

    public class TermsAndConditionsURLButtonUI : URLButtonUI
    {
        public override string URL
        {
            get
            {
                return ScriptLocalization.terms_url;
            }
        }
    }
}
