/// <summary>
/// One product for OGIap. The game lists none.
/// </summary>
public class OGIapProductData
{
}
