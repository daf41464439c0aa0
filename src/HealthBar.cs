/*
 * Shows a unit's health as an image fill fraction, which is refreshed each time the unit passed to
 * SetUnit raises its health-changed event.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
	[SerializeField] private Image fillImage;

	private BaseUnit baseUnit;

	private void OnEnable()
	{
		fillImage.fillAmount = 1;
	}
	
	public void SetUnit(BaseUnit unit)
	{
		baseUnit = unit;
		baseUnit.OnHealthChanged += BaseUnit_OnHealthChanged;
	}

	private void BaseUnit_OnHealthChanged(int health, int healthMax)
	{
		DisplayHealth(health, healthMax);
		if (health <= 0) {
			baseUnit.OnHealthChanged -= BaseUnit_OnHealthChanged;
		}
	}

	private void DisplayHealth(int health, int healthMax)
	{
		// The float cast stops integer division from truncating the result: 30 of 120 gives 0.25,
		// not 0.
		var fillValue = (float) health / healthMax;
		fillImage.fillAmount = fillValue;
	}
}
