/*
 * Registers itself with I2 Localization as a parameter source when constructed and answers the
 * PRICE parameter; any other parameter name returns null.
 */
using I2.Loc;
using Fenralor.Utils.Services;

namespace Game {
    public class GlobalLocalizationParamsService : IService, ILocalizationParamsManager {
        public GlobalLocalizationParamsService() {
            LocalizationManager.ParamManagers.Add(this);
        }

        public string GetParameterValue(string Param) {
            if (Param == "PRICE") {
                return GetProductPrice();
            }

            return null;
        }

        private string GetProductPrice() {
            return "?";
        }
    }
}
