/*
 * Fills a progress bar in random steps of up to 0.2, pausing up to 0.2 × expectedSeconds between
 * steps, then plays the attached animation once the bar reaches 1.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoadScene : MonoBehaviour
{
		public UIProgressBar progressBar;

		private void Start()
		{
				base.StartCoroutine(this.RandomProgress(1f));
				return;
		}

		private IEnumerator RandomProgress(float expectedSeconds = 1f)
		{
				while (this.progressBar.Value < 1f)
				{
						float delta = UnityEngine.Random.value * 0.2f;
						this.progressBar.Value += delta;
						yield return new WaitForSeconds(UnityEngine.Random.value * 0.2f * expectedSeconds);
				}
				base.animation.Play();
				yield return new WaitForSeconds(0.5f);
		}

		public LoadScene()
		{
				return;
		}
}
