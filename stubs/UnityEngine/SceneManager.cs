// Stand-in for UnityEngine.SceneManagement: scenes are builders that the start registers by index.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static AsyncOperation loading;
		static int loadingIndex;

		internal static void Reset() { builders.Clear(); loading = null; }

		/// <summary>Registers the code that builds scene <paramref name="index"/>.</summary>
		public static void Register(int index, Action build) { builders[index] = build; }

		/// <summary>Replaces the loaded scene with scene <paramref name="index"/> at once.</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject root in Engine.roots.ToList()) Engine.DestroyNow(root);
			List<Component> made = new List<Component>();
			Engine.building = made;
			try { builders[index](); }
			finally { Engine.FinishBuild(made); }
		}

		/// <summary>Reports progress up to 0.9 over a few frames, then loads once activation is allowed.</summary>
		public static AsyncOperation LoadSceneAsync(int index)
		{
			loading = new AsyncOperation();
			loadingIndex = index;
			return loading;
		}

		internal static void Progress()
		{
			if (loading == null) return;
			if (loading.progress < 0.9f) { loading.progress = Mathf.Min(0.9f, loading.progress + 0.3f); return; }
			if (!loading.allowSceneActivation) return;
			AsyncOperation op = loading;
			loading = null;
			LoadScene(loadingIndex);
			op.progress = 1;
			op.isDone = true;
		}
	}
}
