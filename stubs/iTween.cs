// Stand-in for the iTween plug-in: MoveTo, PunchScale, PunchPosition, ShakeRotation and Stop, each tween an iTween
// component on its object that runs over game time in Update.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens are iTween components advanced in their own Update by Time.deltaTime, and each new tween
/// halts an older one of the same kind on that object.
/// </summary>
public class iTween : MonoBehaviour
{
	private enum Kind { MoveTo, PunchScale, PunchPosition, ShakeRotation }

	private static readonly List<iTween> m_running = new List<iTween>();

	private Kind m_kind;
	private Vector3 m_target;
	private Vector3 m_amount;
	private float m_time;
	private float m_delay;
	private float m_wait;
	private float m_elapsed;
	private bool m_isLocal;
	private bool m_loop;
	private string m_easeType;
	private string m_onComplete;
	private GameObject m_onCompleteTarget;
	private bool m_started;
	private bool m_done;
	private Vector3 m_startVector;
	private Quaternion m_startRotation;

	public static Hashtable Hash(params object[] a_args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < a_args.Length; i += 2)
		{
			table[a_args[i]] = a_args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject a_target, Hashtable a_args) { Launch(a_target, Kind.MoveTo, a_args); }
	public static void PunchScale(GameObject a_target, Hashtable a_args) { Launch(a_target, Kind.PunchScale, a_args); }
	public static void PunchScale(GameObject a_target, Vector3 a_amount, float a_time) { PunchScale(a_target, Hash("amount", a_amount, "time", a_time)); }
	public static void PunchPosition(GameObject a_target, Hashtable a_args) { Launch(a_target, Kind.PunchPosition, a_args); }
	public static void PunchPosition(GameObject a_target, Vector3 a_amount, float a_time) { PunchPosition(a_target, Hash("amount", a_amount, "time", a_time)); }
	public static void ShakeRotation(GameObject a_target, Hashtable a_args) { Launch(a_target, Kind.ShakeRotation, a_args); }
	public static void ShakeRotation(GameObject a_target, Vector3 a_amount, float a_time) { ShakeRotation(a_target, Hash("amount", a_amount, "time", a_time)); }

	public static void Stop(GameObject a_target)
	{
		foreach (iTween tween in Find(a_target))
		{
			tween.Halt();
		}
	}

	private static List<iTween> Find(GameObject a_target)
	{
		m_running.RemoveAll(t => t == null);
		return m_running.FindAll(t => t.gameObject == a_target);
	}

	private static void Launch(GameObject a_target, Kind a_kind, Hashtable a_args)
	{
		foreach (iTween old in Find(a_target))
		{
			if (old.m_kind == a_kind)
			{
				old.Halt();
			}
		}
		iTween tween = a_target.AddComponent<iTween>();
		tween.m_kind = a_kind;
		// Only the position key moves the object here; iTween's separate x, y and z keys, and
		// oncompleteparams, are ignored.
		tween.m_target = Arg(a_args, "position", Vector3.zero);
		tween.m_amount = Arg(a_args, "amount", Vector3.zero);
		tween.m_time = Convert.ToSingle(Arg<object>(a_args, "time", 1f));
		tween.m_delay = Convert.ToSingle(Arg<object>(a_args, "delay", 0f));
		tween.m_wait = tween.m_delay;
		tween.m_isLocal = Arg(a_args, "islocal", false);
		// Any looptype other than loop, including pingPong, plays once here.
		tween.m_loop = Arg(a_args, "looptype", "none") == "loop";
		tween.m_easeType = Arg(a_args, "easetype", "easeOutExpo");
		tween.m_onComplete = Arg<string>(a_args, "oncomplete", null);
		tween.m_onCompleteTarget = Arg(a_args, "oncompletetarget", a_target);
		m_running.Add(tween);
	}

	private static T Arg<T>(Hashtable a_args, string a_key, T a_default)
	{
		object value = a_args[a_key];
		return value is T ? (T)value : a_default;
	}

	private void Halt()
	{
		if (m_started && m_kind != Kind.MoveTo)
		{
			Apply(0f);
		}
		m_done = true;
		m_running.Remove(this);
		Destroy(this);
	}

	private void OnDestroy()
	{
		m_running.Remove(this);
	}

	private void Update()
	{
		if (m_done)
		{
			return;
		}
		float dt = Time.deltaTime;
		if (m_wait > 0f)
		{
			m_wait -= dt;
			if (m_wait > 0f)
			{
				return;
			}
			dt = -m_wait;
			m_wait = 0f;
		}
		if (!m_started)
		{
			m_started = true;
			m_startVector = m_kind == Kind.PunchScale ? transform.localScale
				: m_kind == Kind.MoveTo && !m_isLocal ? transform.position : transform.localPosition;
			m_startRotation = transform.localRotation;
		}
		m_elapsed += dt;
		float t = m_time > 0f ? Mathf.Min(m_elapsed / m_time, 1f) : 1f;
		Apply(t);
		if (t < 1f)
		{
			return;
		}
		if (m_loop)
		{
			m_elapsed = 0f;
			m_wait = m_delay;
			return;
		}
		m_done = true;
		m_running.Remove(this);
		Destroy(this);
		if (m_onComplete != null && m_onCompleteTarget != null)
		{
			m_onCompleteTarget.SendMessage(m_onComplete);
		}
	}

	private void Apply(float a_t)
	{
		float swing = Mathf.Sin(2f * Mathf.PI * 3f * a_t) * (1f - a_t);
		switch (m_kind)
		{
			case Kind.MoveTo:
				Vector3 position = a_t >= 1f ? m_target : m_startVector + (m_target - m_startVector) * Ease(a_t);
				if (m_isLocal) transform.localPosition = position;
				else transform.position = position;
				break;
			case Kind.PunchScale:
				transform.localScale = m_startVector + m_amount * swing;
				break;
			case Kind.PunchPosition:
				transform.localPosition = m_startVector + m_amount * swing;
				break;
			case Kind.ShakeRotation:
				float decay = 1f - a_t;
				transform.localRotation = decay <= 0f ? m_startRotation : m_startRotation * Quaternion.Euler(
					UnityEngine.Random.Range(-m_amount.x, m_amount.x) * decay,
					UnityEngine.Random.Range(-m_amount.y, m_amount.y) * decay,
					UnityEngine.Random.Range(-m_amount.z, m_amount.z) * decay);
				break;
		}
	}

	private float Ease(float a_t)
	{
		if (m_easeType == "linear")
		{
			return a_t;
		}
		if (m_easeType == "easeOutBounce")
		{
			if (a_t < 1f / 2.75f) return 7.5625f * a_t * a_t;
			if (a_t < 2f / 2.75f) { a_t -= 1.5f / 2.75f; return 7.5625f * a_t * a_t + 0.75f; }
			if (a_t < 2.5f / 2.75f) { a_t -= 2.25f / 2.75f; return 7.5625f * a_t * a_t + 0.9375f; }
			a_t -= 2.625f / 2.75f;
			return 7.5625f * a_t * a_t + 0.984375f;
		}
		// Any ease name other than linear or easeOutBounce falls back to easeOutExpo here, while
		// iTween implements many more curves.
		return 1f - (float)Math.Pow(2f, -10f * a_t);
	}
}
