/*
 * Serializable config record: AccelerateTipsUI.InitUI uses acc_tips_state and rewards.
 */
using System;

[Serializable]
public class EggConfigInfo {
    public  int  energy_count;
    public  int cool_time;
    public  int acc_tips_state;
    public  int rewards;
}
