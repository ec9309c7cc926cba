/*
 * Keeps a pool of SourcesCount child AudioSources and plays named clips from StaticData.Audio on
 * the first idle one, or on a random one when all are busy. Awake publishes the instance and
 * builds the pool, so Play and IsPlaying need Awake to have run first.
 */
using UnityEngine;

public class Sounder : MonoBehaviour {

	public static Sounder Instance;
	private AudioSource[] sources;
	public int SourcesCount = 5;

	void Awake ()
	{
		Instance = this;
		Refresh();
	}

	[ContextMenu("Refresh")]
	public void Refresh ()
	{
		// A child count that differs from SourcesCount rebuilds all children; otherwise, whatever
		// AudioSources the children hold are reused as the pool.
		if(transform.childCount != SourcesCount)
		{
			for(var i = transform.childCount - 1; i >= 0; i--)
			{
				DestroyImmediate(transform.GetChild(i).gameObject);
			}

			sources = new AudioSource[SourcesCount];
			for(var i = 0; i < SourcesCount; i++)
			{
				var obj = new GameObject("Source" + (i + 1).ToString());
				obj.transform.parent = transform;
				obj.transform.localPosition = Vector3.zero;
				sources[i] = obj.AddComponent<AudioSource>();
				sources[i].playOnAwake = false;
				sources[i].loop = false;
			}
		}
		else
		{
			sources = GetComponentsInChildren<AudioSource>();
		}
	}

	public void Play (string name)
	{
		Play(name,1);
	}
	
	public void Play (string name, float volume)
	{
		var clip = StaticData.Audio[name];
		foreach(var s in sources) {
			if (!s.isPlaying)
			{
				s.clip = clip;
				s.volume = volume;
				s.Play();
				return;
			}
		}

		var source = sources[Random.Range(0, SourcesCount)];
		source.clip = clip;
		source.volume = volume;
		source.Play();
	}

	public bool IsPlaying (string name)
	{
		var clip = StaticData.Audio[name];
		foreach(var s in sources)
		{
			if(s.clip == clip && s.isPlaying)
				return true;
		}
		return false;
	}

	public void PlayButtonSound()
	{
		Play("BtnDown");
	}
}
