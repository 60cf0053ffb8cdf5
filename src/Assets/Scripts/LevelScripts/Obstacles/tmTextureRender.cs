public class tmTextureRender : tmTextureRenderBase
{
}
