using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class ScratchT2 : PlayerTest
{
	readonly ITestOutputHelper o;
	public ScratchT2(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void A()
	{
		Material hair = Find<AvatarMaker>("Avatar").equips[1].GetComponentInChildren<Renderer>().materials[0];
		var md = (MenuData)typeof(AvatarMenuController).GetField("menuData", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(Find<AvatarMenuController>("AvatarMenu"));
		foreach (var c in md.items[0].colors) o.WriteLine(c.name + " [" + c.A.type + "] " + c.A.max+ " " + c.path);
		Run("AvatarMenu MenuItem1Event 0");
		o.WriteLine("z " + typeof(AvatarMenuController).GetField("colorIndex", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(Find<AvatarMenuController>("AvatarMenu")));
		Run("AvatarMenu MenuItem4Event 1");
		o.WriteLine("a " + hair.GetFloat("_AlphaScale") + " " + Find<Slider>("Slider2").value+ " " + Find<Slider>("Slider2").minValue+ " " + Find<Slider>("Slider2").maxValue);
		Run("Slider2 value 0.4");
		o.WriteLine("b " + hair.GetFloat("_AlphaScale") + " " + Find<Slider>("Slider2").value);
		Run("wait 0.1");
		o.WriteLine("c " + hair.GetFloat("_AlphaScale"));
		Run("MusicMenu MusicItem4Event 0", "wait 0.5");
		o.WriteLine(string.Join(",", Find<MusicController>("Music").dances.Keys));
		o.WriteLine(Output.ToString().Substring(Output.ToString().Length - 3000));
	}
}
