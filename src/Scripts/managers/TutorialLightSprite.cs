using UnityEngine;

public class TutorialLightSprite : MonoBehaviour
{
	public float alpha;
	public tk2dSprite sprLight;
	
	void Update()
	{
		// Each frame keeps the sprite's current RGB and replaces only its alpha with this field.
		Color color = new Color(sprLight.color.r,sprLight.color.g,sprLight.color.b,alpha);
		sprLight.color = color;
	}
}
