/*
 * Holds a fixed table of audio cue records in a static dictionary keyed by colon-joined strings
 * such as "Common:button", and answers lookups against it. LoadCues fills the dictionary once,
 * guarded by the static Initialized flag. Both lookup methods call LoadCues first, so callers need
 * no setup step, and the first lookup pays the cost of building every record. FindExact joins its
 * arguments with ':' and does one hashed lookup, returning null on a miss. FindWithPrefix joins
 * its arguments as whole segments, scans every entry and returns a new list. Cues and Initialized
 * are shared by all callers, and the records handed out are the stored instances themselves.
 */
using System.Collections.Generic;

/// <summary>
/// 오디오 리소스 정보를 담고 있는 데이터베이스 입니다.
/// </summary>
public class MediaCue
{
	/// <summary>
	/// Dictionary key for this record, written as segments separated by ':'. LoadCues adds each
	/// record under this exact string, and FindExact and FindWithPrefix match against the
	/// dictionary key only, so renaming it changes which calls find the record.
	/// </summary>
	public string key;
	/// <summary>
	/// Second name string carried with the record. No lookup in this class reads it, so a value
	/// such as "Common:droplight_01", which is not itself a key, makes FindExact("Common",
	/// "droplight_01") return null. In the entries here it is either empty, equal to key, or a
	/// different colon-joined string.
	/// </summary>
	public string Alias;
	/// <summary>
	/// Stored as given and never read in this class; the entries built by LoadCues set it to an
	/// empty string.
	/// </summary>
	public string Folder;
	/// <summary>
	/// Clip name stored for the record. It usually matches the part of key after ':', but several
	/// keys share one clip name with different settings, so key, not ClipName, is the unique
	/// identity here: "Common:033_scan" and "Common:scan" both store "scan".
	/// </summary>
	public string ClipName;
	/// <summary>
	/// Stored only; the entries in LoadCues set it to 0.
	/// </summary>
	public float StartTime;
	/// <summary>
	/// Stored flag that nothing in this class acts on; each record sets it explicitly in LoadCues.
	/// </summary>
	public bool Loop;
	/// <summary>
	/// Stored float; the entries here use values between 0.3 and 1, with 1 wherever no lower value
	/// is set.
	/// </summary>
	public float Volume;

	/// <summary>
	/// Builds one key by joining every argument's ToString() with ':' and looks it up.
	/// FindExact("Common", "button") builds "Common:button", while FindExact("Common:button")
	/// passes the single string through unchanged and finds the same record. An empty argument list
	/// makes keys[0] throw IndexOutOfRangeException, and a null argument throws
	/// NullReferenceException when ToString is called. Integers format without padding, so
	/// FindExact("Common", 1) looks for "Common:1", not a form like the "001_" keys.
	/// </summary>
	public static MediaCue FindExact(params object[] keys)
	{
		// Ensures the static table is filled before the lookup; after the first call this is only
		// a flag check.
		LoadCues();

		// Starting from the first argument puts the separator only between segments, never before
		// the first or after the last.
		System.Text.StringBuilder keyBuilder = new System.Text.StringBuilder(keys[0].ToString());

		// With a single argument the loop bound alone would also run no iterations, so both paths
		// build the same key for one argument.
		if (keys.Length > 1)
		{
			// Appends ':' and then the next argument for each remaining argument, so arguments a,
			// b, c give "a:b:c".
			for (int i = 1; i < keys.Length; i++)
			{
				keyBuilder.Append(":").Append(keys[i].ToString());
			}
		}

		MediaCue cue;

		// One hashed lookup using the dictionary's default string comparer, which is ordinal and
		// case-sensitive, so "common:button" does not find "Common:button".
		if (Cues.TryGetValue(keyBuilder.ToString(), out cue))
		{
			// Returns the instance stored in Cues itself, so changing its fields changes what
			// every later lookup sees.
			return cue;
		}

		// A miss returns null rather than throwing, so callers must check the result before using
		// it.
		return null;
	}

	/// <summary>
	/// Returns every record whose key begins with the given arguments as whole segments. Each
	/// argument is followed by ':', and each stored key also gets a trailing ':' before comparing.
	/// So FindWithPrefix("Common", "button") builds "Common:button:", which matches
	/// "Common:button:" but not "Common:button2:". Unlike FindExact, this scans the whole
	/// dictionary on every call.
	/// </summary>
	public static List<MediaCue> FindWithPrefix(params object[] keys)
	{
		LoadCues();

		string prefix = "";      //if no keys are given, return all datas

		foreach (var key in keys)
		{
			// Every segment, including the last, gets a trailing ':', so FindWithPrefix("Common")
			// yields "Common:". A null argument throws NullReferenceException here.
			prefix += key.ToString() + ":";
		}

		// A new list is built per call, so callers may add or remove items without touching the
		// table, though the elements are the shared stored instances.
		List<MediaCue> list = new List<MediaCue>();

		// Visits every entry; results come out in the dictionary's enumeration order and are not
		// sorted here.
		foreach (var item in Cues)
		{
			// Appending ':' to the key lets a prefix that covers a full key match that key. For
			// "Common:button" the test is "Common:button:".StartsWith("Common:button:"), which is
			// true, while "Common:button2:" fails because '2' is not ':'. Numbered groups are not
			// segments: FindWithPrefix("Common", "049") builds "Common:049:", and
			// "Common:049_door:" fails because it has '_' where the prefix has ':'.
			if (string.Concat(item.Key, ":").StartsWith(prefix))
			{
				list.Add(item.Value);
			}
		}

		return list;
	}

	#region Inner impl

	/// <summary>
	/// The single shared table behind every lookup. It is created empty when the type is first used
	/// and is filled only by LoadCues; it is protected so derived types can reach it.
	/// </summary>
	protected static Dictionary<string, MediaCue> Cues = new Dictionary<string, MediaCue>();
	/// <summary>
	/// Records whether LoadCues has already run its fill block. Nothing here resets it, so the
	/// table is built at most once for the life of the static state.
	/// </summary>
	protected static bool Initialized = false;

	/// <summary>
	/// Fills Cues on the first call and returns the dictionary itself on every call. Any caller
	/// that adds or removes entries therefore changes the table used by FindExact and
	/// FindWithPrefix.
	/// </summary>
	public static Dictionary<string, MediaCue> LoadCues()
	{
		if (!Initialized)
		{
			// The flag is set before any record is added. If filling stops partway with an
			// exception, later calls skip this block and work with whatever entries were added by
			// then.
			Initialized = true;

			#region static data

		// Each record follows the same pattern: a fresh instance, its fields, then Cues.Add under
		// tmp.key. A new instance per record matters because the dictionary holds references, and
		// setting fields on the previous tmp without new would alter an entry already added.
		// Dictionary.Add throws ArgumentException for a key already present, so every key in this
		// block must be distinct or the first call to any lookup fails.
		MediaCue tmp = new MediaCue();
		tmp.key = "Common:button";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "button";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		// Loop is true here, as for MC_run, motor_run, water, helicopter and 028_night; entries
		// that do not loop set Loop false.
		tmp = new MediaCue();
		tmp.key = "Common:BG";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "BG";
		tmp.StartTime = 0;
		tmp.Loop = true;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:win";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "win";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:fail";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "fail";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:close";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "close";
		tmp.StartTime = 0;
		tmp.Loop = false;
		// Volume is set per record. This one uses 0.5, and other lowered entries use 0.3, 0.6 or
		// 0.8.
		tmp.Volume = 0.5f;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:girlcry";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "girlcry";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:vomit";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "vomit";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:scream";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "scream";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:MC_run";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "MC_run";
		tmp.StartTime = 0;
		tmp.Loop = true;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:MC_surprise";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "MC_surprise";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:exclamation";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "exclamation";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:gun";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "gun";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:MC_think";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "MC_think";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:pen";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "pen";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:glasses";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "glasses";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		// This "scan" record loops at 0.5. The later "Common:033_scan" record names the same clip
		// with Loop false and Volume 1, so the key a caller passes decides which settings come
		// back with the clip.
		tmp = new MediaCue();
		tmp.key = "Common:scan";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "scan";
		tmp.StartTime = 0;
		tmp.Loop = true;
		tmp.Volume = 0.5f;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:scan2";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "scan2";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:correct";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "correct";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:motor_on";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "motor_on";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:motor_run";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "motor_run";
		tmp.StartTime = 0;
		tmp.Loop = true;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:jeep";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "jeep";
		tmp.StartTime = 0;
		tmp.Loop = true;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:erase";
		// Alias equals key in this record, as it also does for "Common:sand", "Common:stonedoor",
		// "Common:roller" and "Common:get".
		tmp.Alias = "Common:erase";
		tmp.Folder = "";
		tmp.ClipName = "erase";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 0.3f;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:friction";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "friction";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:MC_yeah";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "MC_yeah";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:crash";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "crash";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:pan";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "pan";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:cat";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "cat";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 0.5f;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:drop";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "drop";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:grounddoor";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "grounddoor";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:MC_scream";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "MC_scream";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:dropin";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "dropin";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:swim";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "swim";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:water";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "water";
		tmp.StartTime = 0;
		tmp.Loop = true;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:door";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "door";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:electric";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "electric";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:dogbite";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "dogbite";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:gold";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "gold";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:lock";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "lock";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 0.5f;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:projection";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "projection";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:MC_walk";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "MC_walk";
		tmp.StartTime = 0;
		tmp.Loop = true;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:button2";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "button2";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 0.6f;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:sweep";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "sweep";
		tmp.StartTime = 0;
		tmp.Loop = true;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:clock";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "clock";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:wooddoor";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "wooddoor";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:shower";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "shower";
		tmp.StartTime = 0;
		tmp.Loop = true;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:smile";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "smile";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:Fatcrash";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "Fatcrash";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:soul";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "soul";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:falldown";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "falldown";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:helicopter";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "helicopter";
		tmp.StartTime = 0;
		tmp.Loop = true;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:sand";
		tmp.Alias = "Common:sand";
		tmp.Folder = "";
		tmp.ClipName = "sand";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:torch";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "torch";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:fire";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "fire";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:stonedoor";
		tmp.Alias = "Common:stonedoor";
		tmp.Folder = "";
		tmp.ClipName = "stonedoor";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:knife";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "knife";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:boom";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "boom";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:pad";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "pad";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 0.5f;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:roller";
		tmp.Alias = "Common:roller";
		tmp.Folder = "";
		tmp.ClipName = "roller";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:hook_roll";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "hook_roll";
		tmp.StartTime = 0;
		tmp.Loop = true;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:hook_knock";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "hook_knock";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:love";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "love";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 0.6f;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:goldfly";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "goldfly";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 0.3f;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:get";
		tmp.Alias = "Common:get";
		tmp.Folder = "";
		tmp.ClipName = "get";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:beach_walk";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "beach_walk";
		tmp.StartTime = 0;
		tmp.Loop = true;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:beach_run";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "beach_run";
		tmp.StartTime = 0;
		tmp.Loop = true;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:001_droplight";
		// Alias differs from key here and is not itself a key, so only "Common:001_droplight"
		// finds this record through the lookups in this class.
		tmp.Alias = "Common:droplight_01";
		tmp.Folder = "";
		tmp.ClipName = "001_droplight";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:001_flowers";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "001_flowers";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:001_handclap";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "001_handclap";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:001_dizzy";
		// Alias "Common:dizzy" drops the number prefix, yet FindExact("Common", "dizzy") returns
		// null because lookups match key only.
		tmp.Alias = "Common:dizzy";
		tmp.Folder = "";
		tmp.ClipName = "001_dizzy";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:002_Clocks";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "002_Clocks";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:003_door";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "003_door";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:004_kneeling";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "004_kneeling";
		tmp.StartTime = 0;
		tmp.Loop = false;
		// One of the few records with Volume 0.8.
		tmp.Volume = 0.8f;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:004_hit";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "004_hit";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:005_cloth";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "005_cloth";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:006_brake";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "006_brake";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:006_bump";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "006_bump";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:007_bird_01";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "007_bird_01";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:007_bird_02";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "007_bird_02";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:008_camera";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "008_camera";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:008_drop";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "008_drop";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:009_sit";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "009_sit";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:009_amplification";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "009_amplification";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:009_water";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "009_water";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:010_footstep";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "010_footstep";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:011_hit";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "011_hit";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		// This key stores the clip name "wooddoor" rather than one matching its own name. It
		// shares a clip with "Common:wooddoor" while remaining a separate record with its own
		// settings.
		tmp = new MediaCue();
		tmp.key = "Common:011_door";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "wooddoor";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:012_gate";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "012_gate";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:013_light";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "013_light";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:013_aperture";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "013_aperture";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:014_phone";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "014_phone";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:015_button";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "015_button";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:015_trap";
		tmp.Alias = "";
		tmp.Folder = "";
		// ClipName "012_gate" repeats the value of "Common:012_gate". The two records are
		// independent objects, so changing one's Volume leaves the other alone.
		tmp.ClipName = "012_gate";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:016_bell";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "016_bell";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:016_door";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "016_door";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:017_door";
		tmp.Alias = "";
		tmp.Folder = "";
		// Shares ClipName "003_door" with "Common:003_door" under a different key.
		tmp.ClipName = "003_door";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:018_move";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "018_move";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:020_draw";
		// Alias "Common:draw_20" moves the number to the end. It is not a key, so only
		// "Common:020_draw" reaches this record via FindExact.
		tmp.Alias = "Common:draw_20";
		tmp.Folder = "";
		tmp.ClipName = "020_draw";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:022_whoosh";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "022_whoosh";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:022_eat";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "022_eat";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:023_eat";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "023_eat";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:023_wipe";
		// Both the alias and the clip name differ from this key. The clip is "020_draw", the same
		// as in "Common:020_draw", whose own Alias is "Common:draw_20".
		tmp.Alias = "Common:wipe_23";
		tmp.Folder = "";
		tmp.ClipName = "020_draw";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:023_hungry";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "023_hungry";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:023_wrong";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "023_wrong";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:024_open";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "024_open";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:024_close";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "024_close";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:024_hood";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "024_hood";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:024_smoking";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "024_smoking";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:024_bullet";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "024_bullet";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:027_sand";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "027_sand";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:027_throw";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "027_throw";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:028_night";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "028_night";
		tmp.StartTime = 0;
		tmp.Loop = true;
		tmp.Volume = 1;
		// Loop is true for this numbered entry, unlike the other "028_" records next to it.
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:028_bar";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "028_bar";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:028_door";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "028_door";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:029_drink";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "029_drink";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:031_knock";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "031_knock";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:031_slap_01";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "031_slap_01";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:031_slap_02";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "031_slap_02";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:031_throw";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "031_throw";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:031_ring";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "031_ring";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:031_kiss";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "031_kiss";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:032_throw";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "032_throw";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:032_hit";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "032_hit";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:033_glasses";
		tmp.Alias = "";
		tmp.Folder = "";
		// Clip name "projection" repeats the value of the "Common:projection" record under a
		// different key.
		tmp.ClipName = "projection";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:033_scan";
		tmp.Alias = "";
		tmp.Folder = "";
		// Same clip as "Common:scan" but with Loop false and Volume 1; the earlier record loops at
		// 0.5.
		tmp.ClipName = "scan";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:033_scan2";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "scan2";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:033_throw";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "033_throw";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:034_trash";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "034_trash";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:036_ladder";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "036_ladder";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:036_fight";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "036_fight";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:038_phone";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "038_phone";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:039_unlock";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "039_unlock";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:040_fire";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "040_fire";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:041_door";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "041_door";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:042_lid";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "042_lid";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:042_lid_move";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "042_lid_move";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:043_fall_water";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "043_fall_water";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:044_sack";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "044_sack";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:046_phone";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "046_phone";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:048_dress";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "048_dress";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:049_door";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "049_door";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:049_scan";
		tmp.Alias = "";
		tmp.Folder = "";
		// Uses "scan2", the clip of "Common:scan2" and "Common:033_scan2". Like the other numbered
		// keys, it is reached only by its full key, since FindWithPrefix("Common", "049") needs
		// ':' where this key has '_'.
		tmp.ClipName = "scan2";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:049_car";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "049_car";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:054_throw";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "054_throw";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:055_fall";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "055_fall";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:057_phone";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "057_phone";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

		tmp = new MediaCue();
		tmp.key = "Common:057_message";
		tmp.Alias = "";
		tmp.Folder = "";
		tmp.ClipName = "057_message";
		tmp.StartTime = 0;
		tmp.Loop = false;
		tmp.Volume = 1;
		Cues.Add(tmp.key, tmp);

			#endregion
		}
		// Also reached on every call after the first, so repeated calls cost only the flag check
		// and hand back the same dictionary instance.
		return Cues;
	}

	#endregion
}
