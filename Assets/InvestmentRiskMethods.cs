/*
 * Applies a random return to an investment according to its risk level and gives the risk level's
 * localized name. Each level draws a whole percentage from a range centred on 102, wider for
 * higher risk, and passes it with the invested value to Utils.GetPercentagePrice.
 */
using System;
using UnityEngine;

public static class InvestmentRiskMethods {

    public static long GenerateInvestmentResult(this InvestmentRisk investmentRisk, long investmentValue)
    {
        int percent;
        switch (investmentRisk)
        {
            case InvestmentRisk.LOW:
                // UnityEngine.Random.Range with int arguments excludes the maximum, so LOW draws
                // 98 to 106, MID 91 to 113 and HIGH 84 to 120.
                percent = UnityEngine.Random.Range(98, 107);
                break;
            case InvestmentRisk.MID:
                percent = UnityEngine.Random.Range(91, 114);
                break;
            case InvestmentRisk.HIGH:
                percent = UnityEngine.Random.Range(84, 121);
                break;
            default:
                Debug.LogError("GenerateInvestmentResult: Unkown investmentRisk " + investmentRisk.ToString());
                // An unknown risk level gets 100 after the error is logged.
                percent = 100;
                break;
        }

        return Utils.GetPercentagePrice(investmentValue, percent);
    }

    public static string GetName(this InvestmentRisk investmentRisk)
    {
        // The key is the lowered enum name plus "Risk"; LOW looks up "lowRisk".
        return Localization.LocalizationManager.Instance.GetTextByKey(investmentRisk.ToString().ToLower() + "Risk");
    }
}
