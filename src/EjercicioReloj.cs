/*
 * Animation hooks play the scare or laugh sound when a music manager was found at Start, and
 * report the exercise timeout to RelojManager.
 */
using UnityEngine;

public class EjercicioReloj : MonoBehaviour
{
	private MusicManager _mm;

	private void Start()
	{
		_mm = MusicManager.Instance;
	}

	public void SonarSusto()
	{
		if (_mm != null)
			_mm.PlaySusto();
	}

	public void SonarRisa()
	{
		if (_mm != null)
			_mm.PlayRisaBuddy();
	}

	public void TimeoutEjercicio()
	{
		RelojManager.Instance.TimeoutReloj();
	}
}
