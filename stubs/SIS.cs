// Small working replacement for the currency store of an in-app purchase package that can't be
// had here: the funds of each currency are kept in PlayerPrefs under the currency's name.
using UnityEngine;

namespace SIS
{
    public static class DBManager
    {
        public static int GetFunds(string currency) => PlayerPrefs.GetInt(currency, 0);

        public static void SetFunds(string currency, int amount)
        {
            PlayerPrefs.SetInt(currency, amount);
        }

        public static void IncreaseFunds(string currency, int amount)
        {
            SetFunds(currency, GetFunds(currency) + amount);
        }
    }
}
