/*
 * Shows frames per second as the rounded-up reciprocal of an exponentially smoothed frame time.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShowFPS : MonoBehaviour
{
	public TextMeshProUGUI fpsText;
	public float deltaTime = 0.0f;

	private void Awake()
	{
	}

	private void Update()
	{
		this.deltaTime += (Time.deltaTime - this.deltaTime) * 0.1f;
		fpsText.text = Mathf.Ceil(1f / this.deltaTime).ToString();
	}
}
