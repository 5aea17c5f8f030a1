using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Post effects, render queues, compute, the wheel, coroutines with a result and the
/// sine tables. The renderer is not rebuilt: the stand-in's records show what was drawn.
/// </summary>
public class RenderingTests : StandIn
{
    [Fact]
    public void PostEffectsDrawThroughTheirShadersOrCopyStraightAtZero()
    {
        GameObject cam = Thing("camera");
        BWEffect bw = cam.AddComponent<BWEffect>();
        cam.AddComponent<ShaderEffect_BleedingColors>().shift = 0.25f;
        Host.Frame(0.02f);
        RenderTexture source = new RenderTexture(8, 8, 0), destination = new RenderTexture(8, 8, 0);
        bw.intensity = 0.5f;
        // `SendMessage` reaches both effects on the camera, so each call records two blits: first
        // from the BW effect, then from the bleeding effect. After the two calls, index 2 is the
        // BW effect at zero intensity and the total count is 4.
        cam.SendMessage("OnRenderImage", source, destination);
        bw.intensity = 0;
        cam.SendMessage("OnRenderImage", source, destination);

        Material bwMaterial = Graphics.blits[0].material, bleeding = Graphics.blits[1].material;
        Assert.Equal(("Hidden/BWDiffuse", 0.5f), (bwMaterial.shader.name, bwMaterial.GetFloat("_bwBlend")));
        Assert.Equal(("Hidden/BleedingColors", 3f, 0.25f), (bleeding.shader.name, bleeding.GetFloat("_Intensity"), bleeding.GetFloat("_ValueX")));
        // At zero intensity the BW effect copies source to destination with no material.
        Assert.Equal((source, destination, (Material)null), Graphics.blits[2]);
        Assert.Equal(4, Graphics.blits.Count);
    }

    [Fact]
    public void RenderQueuesGoToTheMaterialsThatHaveOne()
    {
        Renderer many = Thing("many").AddComponent<Renderer>(), few = Thing("few").AddComponent<Renderer>();
        many.materials = new[] { new Material(null), new Material(null), new Material(null) };
        // There are two queues for three materials here, and three queues for one material on the
        // other renderer. Only as many queues as there are materials get applied, and the extra
        // material keeps queue 0.
        Host.Add<SetRenderQueue>(many.gameObject, "m_queues", new[] { 3000, 3100 });
        Host.Add<SetRenderQueue>(few.gameObject, "m_queues", new[] { 2000, 2100, 2200 });
        Host.Frame(0.02f);
        Assert.Equal(new[] { 3000, 3100, 0 }, many.materials.Select(m => m.renderQueue));
        Assert.Equal(2000, few.material.renderQueue);
    }

    [Fact]
    public void ComputeShaderWritesA256TextureIn32By32Groups()
    {
        var shader = new ComputeShader();
        Thing("compute").AddComponent<ShaderToTexture>().shader = shader;
        Host.Frame(0.02f);
        RenderTexture result = shader.textures["Result"];
        Assert.Equal(new[] { "CSMain" }, shader.kernels);
        Assert.Equal((256, 256, true, true), (result.width, result.height, result.enableRandomWrite, result.IsCreated()));
        // Each entry is the kernel index followed by the x, y and z group counts. One entry means
        // exactly one dispatch of kernel 0.
        Assert.Equal(new[] { (0, 32, 32, 1) }, shader.dispatches);
    }

    [Fact]
    public void WheelTurnsTheArrowsIntoSpinAndClampsTheMotionAmount()
    {
        Renderer motion = Thing("motion").AddComponent<Renderer>();
        // The second wheel has no motion-vector renderer, so it shows that spin still builds up
        // without one.
        ExampleWheelController[] wheels = { Thing("wheel").AddComponent<ExampleWheelController>(), Thing("bare").AddComponent<ExampleWheelController>() };
        foreach (ExampleWheelController wheel in wheels)
        {
            wheel.gameObject.AddComponent<Rigidbody>();
            wheel.acceleration = 10;
        }
        wheels[0].motionVectorRenderer = motion;
        Input.SetKey(KeyCode.UpArrow, true);
        Host.Frame(0.02f);
        Assert.Equal(0.1f, motion.material.GetFloat("_MotionAmount"), 5);
        Frames(2);
        // The amount grows with held input, then stops at 0.25 by the third frame. Holding the
        // down arrow drives it to the opposite limit.
        Assert.Equal(0.25f, motion.material.GetFloat("_MotionAmount"));
        Input.SetKey(KeyCode.UpArrow, false);
        Input.SetKey(KeyCode.DownArrow, true);
        Frames(6);
        Assert.Equal(-0.25f, motion.material.GetFloat("_MotionAmount"));
        Assert.All(wheels, w => Assert.Equal(30, w.GetComponent<Rigidbody>().angularVelocity.x));
    }

    static IEnumerator Answers(List<int> steps)
    {
        steps.Add(1);
        yield return null;
        steps.Add(2);
        // An `ArgumentException` is an `Exception` but not exactly one. A coroutine typed on
        // `Exception` passes over it and takes the later plain `Exception`.
        yield return new ArgumentException("a subclass");
        steps.Add(3);
        yield return new Exception("answer");
        steps.Add(4);
    }

    static IEnumerator Breaks()
    {
        yield return null;
        throw new InvalidOperationException("broken");
    }

    [Fact]
    public void CoroutineValueIsTheFirstExactTAndRethrowsTheError()
    {
        var runner = Thing("runner").AddComponent<ExitPoint>();
        var steps = new List<int>();
        Coroutine<Exception> answer = runner.StartCoroutine<Exception>(Answers(steps)), broken = runner.StartCoroutine<Exception>(Breaks());
        Host.Frame(0.02f);
        // After one frame only null has been yielded, so there is no value yet.
        Assert.Null(answer.Value);
        Frames(3);
        Assert.Equal("answer", answer.Value.Message);
        // Step 4 never runs within these frames, so the enumerator is not advanced past the
        // yielded answer.
        Assert.Equal(new[] { 1, 2, 3 }, steps);
        // The error thrown inside `Breaks` surfaces when `Value` is read.
        Assert.Throws<InvalidOperationException>(() => broken.Value);
    }

    [Fact]
    public void GetOrAddComponentAddsOnlyWhenMissing()
    {
        Transform thing = Thing("thing").transform;
        Animator added = thing.GetOrAddComponent<Animator>();
        Assert.Same(added, thing.GetOrAddComponent<Animator>());
    }

    [Fact]
    public void SineAndCosineTablesAreFilledOnce()
    {
        TablaSenoCoseno.initSenCos();
        float[] sines = TablaSenoCoseno.SenArray;
        Assert.Equal(360, sines.Length);
        // The tables are indexed in whole degrees, 0 to 359.
        Assert.Equal((1f, 1f, -1f), (sines[90], TablaSenoCoseno.CosArray[0], TablaSenoCoseno.CosArray[180]));
        TablaSenoCoseno.initSenCos();
        // A second init keeps the same array instance instead of building a new one.
        Assert.Same(sines, TablaSenoCoseno.SenArray);
    }
}
