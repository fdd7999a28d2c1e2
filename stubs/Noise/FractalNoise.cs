// Stand-in for the FractalNoise class SmoothRandom uses: a hybrid multifractal (spectral weights
// lacunarity^(-i*H), a fractional last octave) over a small 2D gradient noise written here
// (gradients from an integer hash, quintic fade).
using System;

public class FractalNoise
{
	float lacunarity;
	float octaves;
	float[] weights;

	public FractalNoise(float inH, float inLacunarity, float inOctaves)
	{
		lacunarity = inLacunarity;
		octaves = inOctaves;
		weights = new float[(int)octaves + 1];
		for (int i = 0; i < weights.Length; i++)
			weights[i] = (float)Math.Pow(lacunarity, -i * inH);
	}

	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (Noise(x, y) + offset) * weights[0];
		float weight = result;
		x *= lacunarity;
		y *= lacunarity;
		int i = 1;
		for (; weight > 0.001f && i < (int)octaves; i++)
		{
			if (weight > 1)
				weight = 1;
			float signal = (Noise(x, y) + offset) * weights[i];
			result += weight * signal;
			weight *= signal;
			x *= lacunarity;
			y *= lacunarity;
		}
		float remainder = octaves - (int)octaves;
		if (remainder > 0)
			result += remainder * Noise(x, y) * weights[i];
		return result;
	}

	// 2D gradient noise, about -0.7..0.7, zero on whole-number points.
	static float Noise(float x, float y)
	{
		int ix = (int)Math.Floor(x);
		int iy = (int)Math.Floor(y);
		float fx = x - ix;
		float fy = y - iy;
		float a = Gradient(ix, iy, fx, fy);
		float b = Gradient(ix + 1, iy, fx - 1, fy);
		float c = Gradient(ix, iy + 1, fx, fy - 1);
		float d = Gradient(ix + 1, iy + 1, fx - 1, fy - 1);
		float u = Fade(fx);
		float v = Fade(fy);
		return Lerp(Lerp(a, b, u), Lerp(c, d, u), v);
	}

	// Dot product of the offset with a unit gradient whose angle comes from hashing the corner.
	static float Gradient(int ix, int iy, float dx, float dy)
	{
		uint h = (uint)ix * 2654435761u + (uint)iy * 40503u * 97u + 12345u;
		h ^= h >> 16;
		h *= 2246822519u;
		h ^= h >> 13;
		h *= 3266489917u;
		h ^= h >> 16;
		double angle = h * (2 * Math.PI / 4294967296.0);
		return (float)(Math.Cos(angle) * dx + Math.Sin(angle) * dy);
	}

	static float Fade(float t)
	{
		return t * t * t * (t * (t * 6 - 15) + 10);
	}

	static float Lerp(float a, float b, float t)
	{
		return a + (b - a) * t;
	}
}
