/*
 * Checks that MaterialFactory returns one material per created shader, named with a PostFX prefix
 * and the shader name's last segment, throws ArgumentException for a shader never created, and
 * destroys its materials on Dispose.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class PostProcessingTests : World
{
    [Fact]
    public void J46MaterialFactoryKeepsOneMaterialPerShaderAndDisposeDestroysThem()
    {
        new Shader("Hidden/Post FX/Uber Shader");
        var factory = new MaterialFactory();

        Material uber = factory.Get("Hidden/Post FX/Uber Shader");
        Assert.Equal("PostFX - Uber Shader", uber.name);
        Assert.Same(uber, factory.Get("Hidden/Post FX/Uber Shader"));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Not Loaded"));

        factory.Dispose();
        Engine.Frame(0.02f);
        Assert.True(uber == null);
    }
}
