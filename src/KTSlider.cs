using UnityEngine;

/// <summary>
/// The stamina bar: seconds of play left, taken down by time and by damage.
/// </summary>
public class KTSlider : MonoBehaviour {

	public delegate void KTSliderDelegate();
	public event KTSliderDelegate SliderEmpty;
	public UISlider slider;
	private float maxValue;
	private float currentValue;

	public void Init(int time){
		maxValue = time;
		currentValue = time;
		slider.value = 1.0f;
	}

	public void UpdateSlider(){
		Reduce(Time.deltaTime);
	}

	public void UpdateSliderValue(int damage){
		Reduce(damage);
	}

	/// <summary>
	/// SliderEmpty fires once, when the value first reaches 0.
	/// </summary>
	private void Reduce(float amount){
		if(currentValue <= 0)
			return;
		currentValue -= amount;
		if(currentValue < 0)
			currentValue = 0;
		slider.value = currentValue / maxValue;
		if(currentValue == 0 && SliderEmpty != null)
			SliderEmpty();
	}
}
