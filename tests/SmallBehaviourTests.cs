using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallBehaviourTests
{
    [Fact]
    public void LoadingBackgroundShowsItsImageAndGoesAfterWaitTime()
    {
        GameObject background = null;
        Scenes.Load(() =>
        {
            background = new GameObject("Loading", typeof(Image));
            background.GetComponent<Image>().enabled = false;
            background.AddComponent<LoadingBackground>().waitTime = 0.5f;
        });
        Assert.True(background.GetComponent<Image>().enabled);
        Host.Run(0.45f);
        Assert.True(background);
        Host.Run(0.1f);
        Assert.False(background);
    }
}
