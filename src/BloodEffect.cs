/*
 * Health bar built from two images side by side. The current part is scaled to Rate and the rest
 * to 1 - Rate, and both are shifted so they tile the bar width measured from BloodMax in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BloodEffect : MonoBehaviour 
{
	public GameObject BloodMax;
	public GameObject BloodNow;

	private Image ImgBloodMax;
	private Image ImgBloodNow;
	private float FRate = 1f;
	private Vector2 FBarSize;

	private Color FSetColor = new Color(1f, 1f, 1f, 1f);

	public float Rate
	{
		get
		{
			return FRate;
		}
		set
		{
			FRate = value;
			BloodNow.transform.localScale = new Vector3(FRate, 1f, 1f);
			BloodMax.transform.localScale = new Vector3(1f - FRate, 1f, 1f);

			// With a bar 100 wide and Rate 0.25, BloodNow is centred at -37.5 and BloodMax at
			// 12.5, so they meet at -25 (for centre-pivoted images).
			BloodNow.transform.localPosition = new Vector3((-1f + FRate) * FBarSize.x/2f, 0f, 0f);
			BloodMax.transform.localPosition = new Vector3(FRate * FBarSize.x/2f, 0f, 0f);
		}
	}
		
	void Start () 
	{
		RectTransform aTrans = BloodMax.GetComponent<RectTransform>();
		FBarSize = aTrans.sizeDelta;

		ImgBloodMax = BloodMax.GetComponent<Image>();
		ImgBloodNow = BloodNow.GetComponent<Image>();
		// Re-applies the rate now that the bar size is known; a Rate set earlier was positioned
		// with a zero size.
		Rate = FRate;

		SetColor (FSetColor);
	}

	/// <summary>
	/// A colour set before Start is only stored, and Start applies it once the images are found.
	/// </summary>
	public void SetColor(Color aColor)
	{
		FSetColor = aColor;
		if (ImgBloodMax == null)
		{
			return;
		}
		ImgBloodMax.color = aColor;
		ImgBloodNow.color = aColor;
	}

}
