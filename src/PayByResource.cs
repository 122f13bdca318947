/// <summary>
/// Deducts the int-converted argument from game money if enough is held; otherwise returns false,
/// unchanged.
/// </summary>
class PayByResource : PaymentMethod
{
    public bool Transaction(System.Object o)
    {
        int value = System.Convert.ToInt32(o);

        GameContext context = GameContext.GetInstance;
        
        if (context.gameData.Money < value)
            return false;
            
        context.gameData.Money -= value;

        return true;
    }
}
