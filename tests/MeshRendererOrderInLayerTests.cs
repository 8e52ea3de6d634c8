/*
 * Checks that MeshRendererOrderInLayer, once its object is active and a frame has run, puts the
 * object's renderer on the UI sorting layer at order 1.
 */
using UnityEngine;
using Xunit;

public class MeshRendererOrderInLayerTests
{
    [Fact]
    public void MeshDrawsOnTheUILayerAtOrderOne()
    {
        Play.Open("Menu");
        GameObject mesh = Play.Object("Mesh");
        Renderer meshRenderer = mesh.AddComponent<Renderer>();
        mesh.AddComponent<MeshRendererOrderInLayer>();
        mesh.SetActive(true);

        Engine.Step(0.1f);

        Assert.Equal("UI", meshRenderer.sortingLayerName);
        Assert.Equal(1, meshRenderer.sortingOrder);
    }
}
