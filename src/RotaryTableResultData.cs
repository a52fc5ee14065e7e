/*
 * A plain holder for a flop result type, a WST value, a common-attack flag and one settable
 * integer value.
 */
using SimpleJSON;

public class RotaryTableResultData
{
    public RotaryTableResultData()
    { }

    public CardFlop.FlopResultType ResultType { get; set; }

    public InsectsWarGame.ObjectScript.WST WST { get; set; }
    public bool AdvanceCommonAttacks = false;

    /// <summary>
    /// Starts at -1 until a caller sets it.
    /// </summary>
    private int _batterAndBurstValue = -1;
    public int BatterAndBurstValue
    {
        get
        {
            return _batterAndBurstValue;
        }
        set
        {
            _batterAndBurstValue = value;
        }
    }
}
