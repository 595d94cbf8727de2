// Small replacement of outside code: hybrid multifractal noise over Perlin noise, with the fractional last octave blended in.
using System;

public class FractalNoise
{
	private readonly Perlin noise;

	private readonly float lacunarity;

	private readonly float octaves;

	// Weight of each octave: lacunarity^(-H * octave).
	private readonly float[] exponents;

	public FractalNoise(float inH, float inLacunarity, float inOctaves) : this(inH, inLacunarity, inOctaves, null)
	{
	}

	public FractalNoise(float inH, float inLacunarity, float inOctaves, Perlin noise)
	{
		lacunarity = inLacunarity;
		octaves = inOctaves;
		this.noise = noise ?? new Perlin();
		int count = Math.Max(0, (int)inOctaves) + 1;
		exponents = new float[count];
		float frequency = 1f;
		for (int i = 0; i < count; i++)
		{
			exponents[i] = (float)Math.Pow(frequency, -inH);
			frequency *= inLacunarity;
		}
	}

	// Each octave adds its signal scaled by the running weight, so rough areas get rougher and smooth areas stay smooth.
	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (noise.Noise(x, y) + offset) * exponents[0];
		float weight = result;
		x *= lacunarity;
		y *= lacunarity;
		int whole = (int)octaves;
		int i = 1;
		for (; i < whole && weight > 0.001f; i++)
		{
			if (weight > 1f)
			{
				weight = 1f;
			}
			float signal = (noise.Noise(x, y) + offset) * exponents[i];
			result += weight * signal;
			weight *= signal;
			x *= lacunarity;
			y *= lacunarity;
		}
		float remainder = octaves - whole;
		if (remainder > 0f && i < exponents.Length)
		{
			result += remainder * noise.Noise(x, y) * exponents[i];
		}
		return result;
	}
}
