/*
 * Fades a per-instance copy of this renderer's material between offColor at 0 and its starting
 * color at 1, and fires the PlayAnim trigger on request.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[RequireComponent(typeof(Animator))]
public class LightSource : MonoBehaviour
{
	private Renderer renderer;
	private Animator animator;
	private Material material;
	private Color originalColor;
	public Color offColor;

	private void Awake()
	{
		renderer = GetComponent<Renderer>();
		animator = GetComponent<Animator>();

		material = renderer.material;

		originalColor = material.color;
	}

	public void UpdateMaterial(float delta)
	{
		material.color = Color.Lerp(offColor, originalColor, delta);
	}

	public void PlayAnimation()
	{
		animator.SetTrigger("PlayAnim");
	}
}
