/*
 * Sixteen named form and screen identifiers; none has an explicit value, so each takes its
 * zero-based declaration position.
 */
namespace WelraTor.RiskShield.Pocket.UI{
    public enum ERSForm{
        About,
        HelpForm,
        RegistrationScreen,
        RiskControlForm,
        Legend,
        RiskForm,
        RiskList,
        MainScreen,
        IncidentList,
        IncidentForm,
        IncidentPersonForm,
        IncidentPropertyForm,
        MiscUtils,
        WorkPlanForm,
        WorkPlanList,
WorkPlanStepForm
    }
}
