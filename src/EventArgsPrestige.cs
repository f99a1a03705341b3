/// <summary>
/// Event payload that holds the investor count before a prestige and the number of investors it
/// added, both fixed at construction.
/// </summary>
public class EventArgsPrestige : EventManager.BaseEventArgs
{
    public EventArgsPrestige(double investorsPrior, double investorsAdded)
    {
        InvestorsPrior = investorsPrior;
        InvestorsAdded = investorsAdded;
    }

    public double InvestorsPrior
    {
        get;
        private set;
    }

    public double InvestorsAdded
    {
        get;
        private set;
    }
}
