// Indexes QF_GlobalSound.sounds.
public enum SoundLibrary { GUI_Click, Bonus_Coin, Bonus_Fuel, Effect_CarSkid, Effect_Rubber, Effect_CarCollide, Effect_Whoosh, Effect_CarHonk }
