/// <summary>
/// Maps a sound request to the settings used to play it. The SoundBank overload turns a gameplay
/// event into a list of AudioVolumeAndPitch entries, each naming a Sounds clip with pitch and
/// volume ranges and a pan. The Sounds overload builds one entry for a single clip. Only the Eat
/// event checks the LastPlayTime gate and fills its list; the other listed events return an empty
/// list. The AudioVolumeAndPitch constructors fill in any range or pan the caller leaves out.
/// </summary>
public static class AudioHelper
{
	/// <summary>
	/// Callers must handle three outcomes: null when the gate fires, an empty list, or a filled
	/// list. A SoundBank value not listed here throws instead.
	/// </summary>
	public static System.Collections.Generic.List<AudioVolumeAndPitch> GetPitchAndVolume(SoundBank in_Effect)
	{
		var ret = new System.Collections.Generic.List<AudioVolumeAndPitch>();

		switch(in_Effect)
		{
			case SoundBank.Eat:
			{
				// This gate uses a 0.5 window. A true result returns null rather than an empty
				// list. LastPlayTime as shown always returns false, so Eat always reaches the two
				// entries below.
				if (LastPlayTime(in_Effect, .5))
				{
					return null;
				}

				// Both entries use the five-argument constructor, giving a pitch range of 0 to 1,
				// a fixed volume of 1 and a pan of 0. Z2 is added before Z1.
				ret.Add(new AudioVolumeAndPitch(Sounds.Z2, 0,1,1,1));
				ret.Add(new AudioVolumeAndPitch(Sounds.Z1, 0,1,1,1));

				return ret;
			}

			case SoundBank.AddToStackFail:
			case SoundBank.AddToStackSuccess:
			case SoundBank.BookOpen:
			case SoundBank.BookTurnPage:
			case SoundBank.BreakItem:
			case SoundBank.CameraFocus:
			case SoundBank.CameraShutter:
			case SoundBank.DamageByFall:
			case SoundBank.DamageBySharp:
			case SoundBank.DamageByBlunt:
			case SoundBank.Death:
			case SoundBank.HeavyHit:
			case SoundBank.ItemDragFromSlot:
			case SoundBank.Jump:
			case SoundBank.MissWithHand:
			case SoundBank.SwordDraw:
			case SoundBank.TakeStep:
			case SoundBank.WaterSplash:
			case SoundBank.WaterWade:
			case SoundBank.Chicken:
			case SoundBank.Dig:
			case SoundBank.DoorClose:
			case SoundBank.DoorOpen:
			case SoundBank.DropItemPickup:
			case SoundBank.DropBlockPickup:
			case SoundBank.GlassSmashing:
			case SoundBank.HarvestPlant:
			case SoundBank.Place:
			case SoundBank.TryDig:
			case SoundBank.TryDigStone:
			case SoundBank.TryDigWood:
			case SoundBank.MaxGameSoundEffects:
			// Every event in this group, including the MaxGameSoundEffects value, returns the list
			// still empty, not null.
			return ret;
			
			default:
			// Any SoundBank value not named in the cases above ends here.
			throw new System.ArgumentOutOfRangeException("in_Effect");

		}
	}

	/// <summary>
	/// Every case only breaks, and values not listed leave the switch the same way, because there
	/// is no default. So each clip gets the one-argument constructor's settings: pitch 0 to 0,
	/// volume 1 to 1, pan 0.
	/// </summary>
	public static AudioVolumeAndPitch GetPitchAndVolume(Sounds in_Effect)
	{
		switch (in_Effect)
			{
				
				
				case Sounds.AddToStackFail:
				
				break;
				case Sounds.AddToStackSuccess:
				
				break;
				case Sounds.BookOpen:
				
				break;
				case Sounds.BookTurnPage:
				
				break;
				case Sounds.BreakItem:
				
				break;
				case Sounds.CameraFocus:
				
				break;
				case Sounds.CameraShutter:
				
				break;
				case Sounds.DamageByFall:
				
				break;
				case Sounds.DamageBySharp:
				
				break;
				case Sounds.DamageByBlunt:
				
				break;
				case Sounds.Death:
				
				break;
				case Sounds.Eat:
				
				break;
				case Sounds.HeavyHit:
				
				break;
				case Sounds.ItemDragFromSlot:
				
				break;
				case Sounds.Jump:
				
				break;
				case Sounds.Jump2:
				
				break;
				case Sounds.MissWithHand:
				
				break;
				case Sounds.SwordDraw:
				
				break;
				case Sounds.TakeStep:
				
				break;
				case Sounds.Footstep_Carpet:
				
				break;
				case Sounds.Footstep_Concrete:
				
				break;
				case Sounds.Footstep_Grass:
				
				break;
				case Sounds.Footstep_Metal:
				
				break;
				case Sounds.Footstep_Wood:
				
				break;
				case Sounds.WaterSplash:
				
				break;
				case Sounds.WaterWade:
				
				break;
				case Sounds.BAPullBack_01:
				
				break;
				case Sounds.BARelease_01:
				
				break;
				case Sounds.BAImpact_01:
				
				break;
				case Sounds.Landing_Noise:
				
				break;
				case Sounds.Z1:
				
				break;
				case Sounds.Z2:
				
				break;
				case Sounds.Z3:
				
				break;
				case Sounds.Z4:
				
				break;
				case Sounds.Z5:
				
				break;
				case Sounds.Z6:
				
				break;
				case Sounds.Z7:
				
				break;
				case Sounds.Z8:
				
				break;
				case Sounds.gang:
				
				break;
				case Sounds.Dig:
				
				break;
				case Sounds.DistantBoom:
				
				break;
				case Sounds.DoorClose:
				
				break;
				case Sounds.DoorOpen:
				
				break;
				case Sounds.DropItemPickup:
				
				break;
				case Sounds.DropBlockPickup:
				
				break;
				case Sounds.Explode:
				
				break;
				case Sounds.Explosion:
				
				break;
				case Sounds.GlassSmashing:
				
				break;
				case Sounds.HarvestPlant:
				
				break;
				case Sounds.Place:
				
				break;
				case Sounds.TryDig:
				
				break;
				case Sounds.TryDigStone:
				
				break;
				case Sounds.TryDigWood:
				
				break;
				case Sounds.AMP_PaintballShoot:
				
				break;
				case Sounds.AMP_cricket1:
				
				break;
				case Sounds.AMP_cricket2:
				
				break;
				case Sounds.AMP_cricket3:
				
				break;
				case Sounds.AMP_frog1:
				
				break;
				case Sounds.AMP_frog2:
				
				break;
				case Sounds.AMP_frog3:
				
				break;
				case Sounds.AMP_wind1:
				
				break;
				case Sounds.AMP_wind2:
				
				break;
				case Sounds.Achievement:
				
				break;
				case Sounds.MaxSoundEffects:
				
				break;

			}

		return new AudioVolumeAndPitch(in_Effect);
	}

	/// <summary>
	/// Returns false whatever event and window it is given, so the null path in the Eat case is not
	/// taken.
	/// </summary>
	private static bool LastPlayTime(SoundBank in_Effect, double in_D)
	{
		return false;
	}

	/// <summary>
	/// Returns false for any clip. Nothing in this file calls this overload.
	/// </summary>
	private static bool LastPlayTime(Sounds in_Effect, double in_D)
	{
		return false;
	}
}

/// <summary>
/// Holds one clip together with a min/max range for pitch, a min/max range for volume, and a pan. A
/// range whose min equals its max acts as a fixed value.
/// </summary>
public struct AudioVolumeAndPitch
{
	public Sounds _Effect;
	public float _PitchMin;
	public float _PitchMax;
	public float _VolumeMin;
	public float _VolumeMax;
	public float _Pan;

	/// <summary>
	/// The double arguments are narrowed to float when they are stored.
	/// </summary>
	public AudioVolumeAndPitch(Sounds Effect, double PitchMin, double PitchMax, double VolumeMin, double VolumeMax, double Pan)
	{
		_Effect = Effect;
		_PitchMin = (float)PitchMin;
		_PitchMax = (float)PitchMax;
		_VolumeMin = (float)VolumeMin;
		_VolumeMax = (float)VolumeMax;
		_Pan = (float)Pan;
	}

	/// <summary>
	/// Works like the six-argument form, except the pan is fixed at 0.
	/// </summary>
	public AudioVolumeAndPitch(Sounds Effect, double PitchMin, double PitchMax, double VolumeMin, double VolumeMax)
	{
		_Effect = Effect;
		_PitchMin = (float)PitchMin;
		_PitchMax = (float)PitchMax;
		_VolumeMin = (float)VolumeMin;
		_VolumeMax = (float)VolumeMax;
		_Pan = 0;
	}

	/// <summary>
	/// Stores the same value as both min and max. For example, a Pitch of 1.2 gives _PitchMin =
	/// _PitchMax = 1.2f.
	/// </summary>
	public AudioVolumeAndPitch(Sounds Effect, double Pitch, double Volume)
	{
		_Effect = Effect;
		_PitchMin = (float)Pitch;
		_PitchMax = (float)Pitch;
		_VolumeMin = (float)Volume;
		_VolumeMax = (float)Volume;
		_Pan = 0;
	}

	/// <summary>
	/// These are the defaults that GetPitchAndVolume(Sounds) returns: pitch 0 to 0, volume 1 to 1,
	/// pan 0.
	/// </summary>
	public AudioVolumeAndPitch(Sounds Effect)
	{
		_Effect = Effect;
		_PitchMin = 0;
		_PitchMax = 0;
		_VolumeMin = 1;
		_VolumeMax = 1;
		_Pan = 0;
	}
}
