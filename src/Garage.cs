using UnityEngine;

/// <summary>
/// Menu garage: shows the saved money and the current car.
/// </summary>
public class Garage : MonoBehaviour 
{
	public static Garage instance;

	public dfLabel MoneyLabel;
	public dfLabel CarLabel;

	public void startGarage()
	{
		instance = this;
		MoneyLabel.Text = Account.instance.ConvertMoney(Account.instance.Money);
		CarLabel.Text = Account.instance.Cars[Account.instance.CurrentCar].Name;
	}
}
