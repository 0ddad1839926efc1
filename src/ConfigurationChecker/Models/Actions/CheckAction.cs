/*
 * Wraps a caller-supplied check delegate and maps its three-state answer to one of up to three
 * preset results. Execute invokes the delegate once per call, and Props carries extra key/value
 * data alongside.
 */
using ConfigurationChecker.Models.Results;

using System.Collections.Generic;

namespace ConfigurationChecker.Models.Actions
{
    public class CheckAction : IAction
    {
        public delegate bool? CheckFunctionDelegate();

        public CheckFunctionDelegate Function { get; set; }
        public SuccessResult SuccessResult { get; set; }
        public FailResult FailResult { get; set; }
        public WarningResult WarningResult { get; set; }
        public bool IsImplementationStrictly { get; set; }
        public Dictionary<string, object> Props { get; set; } = new Dictionary<string, object>();

        public CheckAction() { }

        /// <summary>
        /// Props are added in order with Dictionary.Add, so a repeated key throws ArgumentException
        /// here.
        /// </summary>
        public CheckAction(CheckFunctionDelegate function, SuccessResult successResult, FailResult failResult, WarningResult warningResult = null, bool isImplementationStrictly = true, params (string Key, object value)[] props)
        {
            Function = function;
            SuccessResult = successResult;
            FailResult = failResult;
            WarningResult = warningResult;
            IsImplementationStrictly = isImplementationStrictly;
            foreach(var prop in props) {
                Props.Add(prop.Key, prop.value);
            }
        }

        public AResult Execute()
        {
            // true gives SuccessResult; false gives FailResult when strict, else WarningResult,
            // which may be null; null gives WarningResult, or FailResult if no warning was set.
            switch(Function.Invoke()) {
                case true:
                    return SuccessResult;
                case false:
                    return IsImplementationStrictly ? FailResult : WarningResult;
                case null:
                default:
                    return WarningResult ?? (AResult)FailResult;
            }
        }
    }
}
