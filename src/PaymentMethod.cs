/// <summary>
/// Single-method contract: Transaction takes an untyped object and returns a bool.
/// </summary>
public interface PaymentMethod  {

	bool Transaction (object o);
}
