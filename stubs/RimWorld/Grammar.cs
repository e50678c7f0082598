// A plain stand-in for RimWorld and Unity, there so this mod builds and runs here.

namespace Verse.Grammar;

public abstract class Rule
{
    public string keyword;
}

public class Rule_String : Rule
{
    public string output;

    public Rule_String(string keyword, string output)
    {
        this.keyword = keyword;
        this.output = output;
    }
}
