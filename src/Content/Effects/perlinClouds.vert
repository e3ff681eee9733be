// perlinClouds vertex shader (GLSL 1.10, as MonoGame's OpenGL effects use).
// vs_uniforms_vec4 holds WorldViewProjection as MonoGame uploads it: one column per vec4.
uniform vec4 vs_uniforms_vec4[4];
uniform vec4 posFixup;
attribute vec4 vs_v0;
attribute vec4 vs_v1;
varying vec2 texCoord;

void main()
{
	gl_Position = vec4(dot(vs_v0, vs_uniforms_vec4[0]), dot(vs_v0, vs_uniforms_vec4[1]),
		dot(vs_v0, vs_uniforms_vec4[2]), dot(vs_v0, vs_uniforms_vec4[3]));
	texCoord = vs_v1.xy;
	// MonoGame's fix-up for OpenGL: y flip into render targets, half-pixel offset, depth 0..1 to -1..1.
	gl_Position.y = gl_Position.y * posFixup.y;
	gl_Position.xy += posFixup.zw * gl_Position.ww;
	gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;
}
