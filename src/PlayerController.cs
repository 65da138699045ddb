/*
 * Handles the player's appearance, activation and death. LevelGenerator calls setColorAndShape to
 * set the sprite, colour and the colour index that obstacles are matched against; setActive shows
 * or hides the player's shape collider, fill, trail and input; an Enemy collision records the
 * failing row in LevelGenerator and calls GameManager.gameOver.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerController : MonoBehaviour {
	public SpriteRenderer spriteRenderer;
	public SpriteRenderer innerFill;
	public SpriteMask particleMask;
	public TouchController touchController;
	
	public ParticleSystem gameOverParticle;
	public ParticleSystem gameOverParticle2;
	public ParticleSystem trailParticle;

	/// <summary>
	/// Theme colour index; obstacles created with this index are tagged Friend.
	/// </summary>
	public int colorType;

	public void setColorAndShape(Sprite sprite, Sprite innerSprite, Color color, int i, int shape) {
		GameManager.instance.uiManager.imgs.img_bar.color = color;
		colorType = i;
		// Sprites are swapped only when the shape changes.
		if (!spriteRenderer.sprite.Equals(sprite)) {
			spriteRenderer.sprite = sprite;
			innerFill.sprite = innerSprite;
			particleMask.sprite = innerSprite;
		}
		spriteRenderer.color = color;

		ParticleSystem.MainModule gameOverMain = gameOverParticle.main;
		gameOverMain.startColor = color;
		ParticleSystem.MainModule gameOverMain2 = gameOverParticle2.main;
		gameOverMain2.startColor = color;

		if (trailParticle.gameObject.activeSelf) {
			trailParticle.Play();
		}
	}

	public void setActive(bool isActive) {
		// The last child is the shape collider that setPlayerColor instantiates.
		gameObject.transform.GetChild(gameObject.transform.childCount - 1).gameObject.SetActive(isActive);
		innerFill.gameObject.SetActive(isActive);
		trailParticle.gameObject.SetActive(isActive);

		if (trailParticle.gameObject.activeSelf) {
			trailParticle.Play();
		}
		
		touchController.enabled = isActive;
		Color endValue = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, isActive ? 1 : 0);
		if (isActive)
		{
				spriteRenderer.color = endValue;
		}
		else if (GameManager.isRunning)
		{
				// Fades out over 0.45 s only while a run is in progress; otherwise the alpha
				// changes at once.
				spriteRenderer.DOColor(endValue, 0.45f);
		}
		else
		{
				spriteRenderer.color = endValue;
		}
		if (isActive) {
			// Reactivation puts the player 3.53 units down at z 10 and resets TouchController to
			// that spot.
			transform.localPosition = Vector3.down * 3.53f + Vector3.forward * 10;
			touchController.SetActive(true);
			gameOverParticle.Stop();
			gameOverParticle.Clear();
		}
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if (collision.gameObject == null) {
			return;
		}

		if (collision.gameObject.CompareTag("Enemy")) {
			Obstacle obstacle = collision.gameObject.GetComponent<Obstacle>();
			if(obstacle != null) {
				// The row below the hit obstacle becomes the continue boundary; e.g. 40 rows and a
				// hit on row 29 give gameOverLine 30 and raise bestHeight to 10 if it was lower.
				LevelGenerator.gameOverLine = obstacle.j + 1;
				if(GameManager.instance.levelGenerator.bestHeight < GameManager.instance.levelGenerator.data_column_length - LevelGenerator.gameOverLine)					
					GameManager.instance.levelGenerator.bestHeight = GameManager.instance.levelGenerator.data_column_length - LevelGenerator.gameOverLine;
			}
			GameManager.instance.gameOver();
		}
	}
	
	public void gameOverAnimation() {
		setActive(false);
		gameOverParticle.Play();
	}
}
