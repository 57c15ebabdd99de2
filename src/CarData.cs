/*
 * Holds one car's upgrade state and persists part of it through ES2, one tagged entry per field.
 * SaveData and LoadData key each entry by carName, in a story or endless file chosen from Main's
 * mode. CpSaveData and CpLoadData store the same set of fields in cp.txt, keyed by Main's
 * championlevel instead. Each load method first checks for the isunlock tag and, if it is absent,
 * saves the current in-memory values so that the loads which follow have something to read. Only
 * unlock flags, current levels and equip flags round-trip; money, ids, per-level data, prices and
 * names are never written.
 */
using System;
using System.Xml.Serialization;

[System.Serializable]
public class CarData  {

	public int ChampionMoney;
	/// <summary>
	/// carName is part of every story and endless key, so two cars with the same name read and
	/// write the same entries.
	/// </summary>
	public string carName = string.Empty;
	public int id;
	public int money;
	public bool isUnlock;

	/// <summary>
	/// Of each per-level group only the Unlock array and the now...Level index are saved; the Data,
	/// Money and Name arrays keep whatever they hold in memory.
	/// </summary>
	public bool[] engineLevelUnlock;
	public float[] engineLevelData;
	public int[] engineLevelMoney;
	public string[] engineLevelName;
	public int nowengineLevel;

	public bool[] gearboxLevelUnlock;
	public float[] gearboxLevelData;
	public int[] gearboxLevelMoney;
	public string[] gearboxLevelName;
	public int nowgearboxLevel;

	public bool[] wheelLevelUnlock;
	public float[] wheelLevelData;
	public int[] wheelLevelMoney;
	public string[] wheelLevelName;
	public int nowwheelLevel;

	public bool weaponEquip;
	public bool[] weaponUnlock;
	public int[] weaponLevelMoney;
	public string[] weaponLevelName;
	public int nowweaponLevel;

	public bool gunEquip;
	public bool gunUnlock;
	public int[] gunLevelMoney;
	public string gunName;
	public int addGun;
	public int firstGun;
	public int nowgunLevel;

	public bool boostEquip;
	public bool boostUnlock;
	public int[] boostLevelMoney;
	public string boostName;
	public float addTime;
	public float firstTime;
	public int nowboostLevel;

	/// <summary>
	/// Of the gas fields only nowgasLevel is persisted.
	/// </summary>
	public string gasName = "Fuel";
	public int[] gasLevelMoney;
	public float addgas;
	public float firstgas;
	public int nowgasLevel;

    /// <summary>
    /// Writes each persisted field under the tag carName plus the field's name. In endless mode the
    /// file is always endless.txt whatever argument is passed, which keeps story entries and
    /// endless entries apart.
    /// </summary>
    public void SaveData(string savefile = "story.txt") {
        if (Main.GetSingle().mode == Main.ENDLESS) {
            savefile = "endless.txt";
        }
		// With carName "Van" and the default file, this key is "story.txt?tag=Vanisunlock". Each
		// tag suffix here must match the one read in LoadData exactly, including the lowercase
		// "isunlock".
		ES2.Save(isUnlock, savefile + "?tag=" + carName + "isunlock");

		ES2.Save(engineLevelUnlock, savefile + "?tag=" + carName + "engineLevelUnlock");
		ES2.Save(nowengineLevel, savefile + "?tag=" + carName + "nowengineLevel");

		ES2.Save(gearboxLevelUnlock, savefile + "?tag=" + carName + "gearboxLevelUnlock");
		ES2.Save(nowgearboxLevel, savefile + "?tag=" + carName + "nowgearboxLevel");

		ES2.Save(wheelLevelUnlock, savefile + "?tag=" + carName + "wheelLevelUnlock");
		ES2.Save(nowwheelLevel, savefile + "?tag=" + carName + "nowwheelLevel");

		ES2.Save(weaponUnlock, savefile + "?tag=" + carName + "weaponUnlock");
		ES2.Save(nowweaponLevel, savefile + "?tag=" + carName + "nowweaponLevel");
		ES2.Save(weaponEquip, savefile + "?tag=" + carName + "weaponEquip");

		ES2.Save(nowgunLevel, savefile + "?tag=" + carName + "nowgunLevel");
		ES2.Save(gunEquip, savefile + "?tag=" + carName + "gunEquip");
		ES2.Save(gunUnlock, savefile + "?tag=" + carName + "gunUnlock");

		ES2.Save(nowboostLevel, savefile + "?tag=" + carName + "nowboostLevel");
		ES2.Save(boostEquip, savefile + "?tag=" + carName + "boostEquip");
		ES2.Save(boostUnlock, savefile + "?tag=" + carName + "boostUnlock");

		ES2.Save(nowgasLevel, savefile + "?tag=" + carName + "nowgasLevel");
        
    }
	/// <summary>
	/// Reads back what SaveData wrote, overwriting the in-memory unlock flags, levels and equip
	/// flags. The endless-mode override mirrors SaveData, so both methods pick the same file.
	/// </summary>
	public void LoadData(string loadfile = "story.txt") {
        if ( Main.GetSingle().mode == Main.ENDLESS ) {
            loadfile = "endless.txt";
        }

		// Only the isunlock tag is probed: its absence is taken to mean the car was never saved,
		// and its presence to mean every other tag exists too.
		if (!ES2.Exists(loadfile + "?tag=" + carName + "isunlock")) {
			// The defaults go to the file they are read back from.
			SaveData(loadfile);
		}
		// From here on each load mirrors a save in SaveData. Array fields are replaced by the
		// loaded arrays, so their lengths come from the file, not from the in-memory defaults.
		isUnlock = ES2.Load<bool>(loadfile + "?tag=" + carName +	"isunlock");

		engineLevelUnlock = ES2.LoadArray<bool>(loadfile + "?tag=" + carName +	"engineLevelUnlock");
		nowengineLevel = ES2.Load<int>(loadfile + "?tag=" + carName +	"nowengineLevel");

		gearboxLevelUnlock = ES2.LoadArray<bool>(loadfile + "?tag=" + carName + "gearboxLevelUnlock");
		nowgearboxLevel = ES2.Load<int>(loadfile + "?tag=" + carName + "nowgearboxLevel");

		wheelLevelUnlock = ES2.LoadArray<bool>(loadfile + "?tag=" + carName +	"wheelLevelUnlock");
		nowwheelLevel = ES2.Load<int>(loadfile + "?tag=" + carName + "nowwheelLevel");

		weaponUnlock = ES2.LoadArray<bool>(loadfile + "?tag=" + carName + "weaponUnlock");
		nowweaponLevel = ES2.Load<int>(loadfile + "?tag=" + carName + "nowweaponLevel");
		weaponEquip = ES2.Load<bool>(loadfile + "?tag=" + carName + "weaponEquip");

		nowgunLevel = ES2.Load<int>(loadfile + "?tag=" + carName + "nowgunLevel");
		gunEquip = ES2.Load<bool>(loadfile + "?tag=" + carName + "gunEquip");
		gunUnlock = ES2.Load<bool>(loadfile + "?tag=" + carName + "gunUnlock");

		nowboostLevel = ES2.Load<int>(loadfile + "?tag=" + carName + "nowboostLevel");
		boostEquip = ES2.Load<bool>(loadfile + "?tag=" + carName + "boostEquip");
		boostUnlock = ES2.Load<bool>(loadfile + "?tag=" + carName + "boostUnlock");

		nowgasLevel = ES2.Load<int>(loadfile + "?tag=" + carName + "nowgasLevel");
	}
	/// <summary>
	/// Holds one record per championship level, whichever car writes it, because the key uses
	/// championlevel and not carName.
	/// </summary>
	public void CpSaveData() {
		// The value stored is the constant true rather than isUnlock, so a championship record
		// always loads as unlocked.
		ES2.Save(true, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "isunlock");

		ES2.Save(engineLevelUnlock, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "engineLevelUnlock");
		ES2.Save(nowengineLevel, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "nowengineLevel");

		ES2.Save(gearboxLevelUnlock, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "gearboxLevelUnlock");
		ES2.Save(nowgearboxLevel, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "nowgearboxLevel");

		ES2.Save(wheelLevelUnlock, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "wheelLevelUnlock");
		ES2.Save(nowwheelLevel, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "nowwheelLevel");

		ES2.Save(weaponUnlock, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "weaponUnlock");
		ES2.Save(nowweaponLevel, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "nowweaponLevel");
		ES2.Save(weaponEquip, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "weaponEquip");

		ES2.Save(nowgunLevel, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "nowgunLevel");
		ES2.Save(gunEquip, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "gunEquip");
		ES2.Save(gunUnlock, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "gunUnlock");

		ES2.Save(nowboostLevel, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "nowboostLevel");
		ES2.Save(boostEquip, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "boostEquip");
		ES2.Save(boostUnlock, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "boostUnlock");

		// The gas level stored is the literal 9, not nowgasLevel, so CpLoadData always sets
		// nowgasLevel to 9.
		ES2.Save(9, "cp.txt" + "?tag=" + Main.GetSingle().championlevel + "nowgasLevel");
	}
	/// <summary>
	/// On first use for a level this writes the current state, with isunlock true and gas level 9,
	/// and then reads it straight back.
	/// </summary>
	public void CpLoadData() {
		if (!ES2.Exists("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "isunlock")) {
			CpSaveData();
		}
		isUnlock = ES2.Load<bool>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "isunlock");
		
		engineLevelUnlock = ES2.LoadArray<bool>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "engineLevelUnlock");
		nowengineLevel = ES2.Load<int>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "nowengineLevel");
		
		gearboxLevelUnlock = ES2.LoadArray<bool>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "gearboxLevelUnlock");
		nowgearboxLevel = ES2.Load<int>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "nowgearboxLevel");
		
		wheelLevelUnlock = ES2.LoadArray<bool>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "wheelLevelUnlock");
		nowwheelLevel = ES2.Load<int>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "nowwheelLevel");
		
		weaponUnlock = ES2.LoadArray<bool>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "weaponUnlock");
		nowweaponLevel = ES2.Load<int>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "nowweaponLevel");
		weaponEquip = ES2.Load<bool>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "weaponEquip");
		
		nowgunLevel = ES2.Load<int>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "nowgunLevel");
		gunEquip = ES2.Load<bool>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "gunEquip");
		gunUnlock = ES2.Load<bool>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "gunUnlock");
		
		nowboostLevel = ES2.Load<int>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "nowboostLevel");
		boostEquip = ES2.Load<bool>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "boostEquip");
		boostUnlock = ES2.Load<bool>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "boostUnlock");
		
		nowgasLevel = ES2.Load<int>("cp.txt" + "?tag=" + Main.GetSingle().championlevel + "nowgasLevel");
	}
}
