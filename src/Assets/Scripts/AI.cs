/// <summary>
/// Contract for an agent that performs a single turn action.
/// </summary>
public interface AI 
{
    void TakeTurn();    
}
