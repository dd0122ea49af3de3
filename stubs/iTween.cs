// Stand-in for iTween: the tweens the game starts, run for real each frame as a component on their
// target. Read from the hash: name, time (1 s if not given), delay, easetype (linear if not given),
// looptype, onupdate, and from/to, position or amount; other keys are ignored.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInExpo,
		easeInOutSine
	}

	public enum LoopType
	{
		none,
		pingPong
	}

	enum Kind
	{
		Value,
		Move,
		Shake
	}

	static List<iTween> tweens = new List<iTween>();
	static System.Random random = new System.Random();

	Kind kind;
	string tweenName;
	string onUpdate;
	Vector3 from;
	Vector3 to;
	float time = 1;
	float delay;
	float elapsed;
	EaseType easeType;
	LoopType loopType;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void Init(GameObject target)
	{
		// Nothing to warm up: a tween needs no set-up on its target.
	}

	// Sends onupdate to the target each frame with the value between from and to.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Value);
		tween.from = new Vector3(Convert.ToSingle(args["from"]), 0);
		tween.to = new Vector3(Convert.ToSingle(args["to"]), 0);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Move);
		tween.from = target.transform.position;
		tween.to = (Vector3)args["position"];
	}

	// Shakes the local position by up to amount, less as the time runs out.
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Shake);
		tween.from = target.transform.localPosition;
		tween.to = (Vector3)args["amount"];
	}

	public static void StopByName(string name)
	{
		foreach (iTween tween in tweens.ToArray())
		{
			if (tween && tween.tweenName == name)
				Destroy(tween);
		}
		tweens.RemoveAll(delegate(iTween tween) { return tween == null; });
	}

	static iTween Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.tweenName = args["name"] as string;
		tween.onUpdate = args["onupdate"] as string;
		if (args.ContainsKey("time"))
			tween.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay"))
			tween.delay = Convert.ToSingle(args["delay"]);
		if (args.ContainsKey("easetype"))
			tween.easeType = (EaseType)args["easetype"];
		if (args.ContainsKey("looptype"))
			tween.loopType = (LoopType)args["looptype"];
		tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		if (delay > 0)
		{
			delay -= Time.deltaTime;
			return;
		}
		elapsed += Time.deltaTime;
		float percent = elapsed / time;
		bool done = loopType == LoopType.none && percent >= 1;
		if (done)
			percent = 1;
		else if (loopType == LoopType.pingPong)
		{
			percent %= 2;
			if (percent > 1)
				percent = 2 - percent;
		}
		float eased = Ease(percent);

		if (kind == Kind.Value)
			gameObject.SendMessage(onUpdate, from.x + (to.x - from.x) * eased);
		else if (kind == Kind.Move)
			transform.position = from + (to - from) * eased;
		else
			transform.localPosition = from + new Vector3(Shake(to.x), Shake(to.y), Shake(to.z)) * (1 - percent);

		if (done)
			Destroy(this);
	}

	static float Shake(float amount)
	{
		return (float)(random.NextDouble() * 2 - 1) * amount;
	}

	float Ease(float percent)
	{
		if (easeType == EaseType.easeInExpo)
			return percent == 0 ? 0 : (float)Math.Pow(2, 10 * (percent - 1));
		if (easeType == EaseType.easeInOutSine)
			return (float)(1 - Math.Cos(Math.PI * percent)) / 2;
		return percent;
	}
}
