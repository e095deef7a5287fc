// Stand-in for the HUDFPS script: counts frames per second over half-second intervals and shows
// the figure in the object's GUIText, if it has one.
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	public float fps;

	float accum;
	int frames;

	void Update()
	{
		accum += Time.deltaTime;
		frames++;
		if (accum < updateInterval)
			return;
		fps = frames / accum;
		accum = 0;
		frames = 0;
		if (guiText != null)
			guiText.text = fps.ToString("F2") + " FPS";
	}
}
