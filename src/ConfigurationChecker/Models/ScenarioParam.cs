/*
 * Pairs a parameter key with one enum value for a scenario. It also holds process-wide crypto
 * settings: the selected PKI profile and the crypto type used to choose it. The Pki getter asks
 * InternalApi to choose a profile on first use and caches the outcome in static fields shared
 * across all instances.
 */
using ConfigurationChecker.Extensions;
using ConfigurationChecker.Logic;

using System;
using System.Collections.Generic;

namespace ConfigurationChecker.Models
{
    public class ScenarioParam
    {
        public AvaliableParams Key { get; set; }
        public Enum Value { get; set; }
        public string Description => Value.ToDescription();
        public object Attachment { get; set; }
        static NSD.Crypto.Validata.Pki _pki;
        static bool _pkiWasSelected = false;
        public ScenarioParam(AvaliableParams key, Enum value)
        {
            Key = key;
            Value = value;
        }

        public override string ToString()
        {
            return $"{Key} - {Value}";
        }

        public static NSD.Crypto.Validata.Pki Pki
        {
            get
            {
                // _pkiWasSelected is set before the call, so a failure other than a user cancel is
                // not retried and null is returned from then on. A cancel clears the flag so the
                // next read prompts again, and setting Pki to null does the same.
                if(_pki != null || _pkiWasSelected)
                    return _pki;

                try {
                    _pkiWasSelected = true;
                    _pki = InternalApi.ChooseCryptoProfile(CryptoType.ToPkiType());
                }
                catch(Exception ex) {
                    if(ex.Message.Contains("VCERT_E_USER_CANCEL")) {
                        _pkiWasSelected = false;
                    }
                }
                return _pki;
            }
            set
            {
                if(value == null) {
                    _pkiWasSelected = false;
                }
                _pki = value;
            }
        }

        public static CryptoParam CryptoType { get; set; } = CryptoParam.GOST;

        /// <summary>
        /// Returns null for a non-enum type instead of throwing; otherwise it creates one entry per
        /// value from Enum.GetValues, all sharing the same key.
        /// </summary>
        public static List<ScenarioParam> GenerateListFromEnum(AvaliableParams param, Type enumType)
        {
            if(!enumType.IsEnum)
                return null;

            var scenarioParams = new List<ScenarioParam>();

            foreach(Enum value in Enum.GetValues(enumType)) {
                scenarioParams.Add(new ScenarioParam(param, value));
            }

            return scenarioParams;
        }
    }

    static class CryptoParamExtension
    {
        public static NSD.Crypto.Validata.PkiType ToPkiType(this CryptoParam cryptoParam)
        {
            // Only GOST maps to GOST; every other CryptoParam value becomes RSA.
            switch(cryptoParam) {
                case CryptoParam.GOST: return NSD.Crypto.Validata.PkiType.GOST;
                default: return NSD.Crypto.Validata.PkiType.RSA;
            }
        }
    }
}
