// perlinClouds pixel shader (GLSL 1.10). ps_uniforms_vec4: [0].xy texturePosition, [1] cover,
// [2].x brightness, [3].x contrast, [4].x billow. ps_s0 is perlinMap, sampled with wrap.
uniform vec4 ps_uniforms_vec4[5];
uniform sampler2D ps_s0;
varying vec2 texCoord;

void main()
{
	// Six octaves of the noise map: each doubles the frequency and halves the weight.
	vec2 uv = texCoord + ps_uniforms_vec4[0].xy;
	vec4 n = vec4(0.0);
	float w = 0.5;
	for (int i = 0; i < 6; i++)
	{
		n += w * texture2D(ps_s0, uv);
		uv *= 2.0;
		w *= 0.5;
	}
	n /= 1.0 - 2.0 * w;

	// Billow folds the noise into rounded puffs. The octave sum stays near mid grey, so its
	// spread around 0.5 is doubled, and contrast widens or narrows it further.
	n = mix(n, 1.0 - abs(2.0 * n - 1.0), ps_uniforms_vec4[4].x);
	n = (n - 0.5) * 2.0 * (1.0 + ps_uniforms_vec4[3].x) + 0.5;

	// Noise above the cover level is cloud, scaled by brightness; alpha has its own level.
	vec4 cover = ps_uniforms_vec4[1];
	vec4 c = clamp(max(n - cover, 0.0) / max(1.0 - cover, 0.001) * ps_uniforms_vec4[2].x, 0.0, 1.0);

	// Premultiplied output: white where colour reaches alpha, grey shade where it does not.
	gl_FragColor = vec4(min(c.rgb, vec3(c.a)), c.a);
}
