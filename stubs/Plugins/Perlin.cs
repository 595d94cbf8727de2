// Small replacement of outside code: Perlin gradient noise in 1, 2 and 3 dimensions, deterministic, about -1..1.
using System;

public class Perlin
{
	private readonly int[] perm = new int[512];

	public Perlin()
	{
		// A fixed shuffle of 0..255, so every instance gives the same noise.
		int[] p = new int[256];
		for (int i = 0; i < 256; i++)
		{
			p[i] = i;
		}
		uint state = 2463534242u;
		for (int i = 255; i > 0; i--)
		{
			state ^= state << 13;
			state ^= state >> 17;
			state ^= state << 5;
			int j = (int)(state % (uint)(i + 1));
			int tmp = p[i];
			p[i] = p[j];
			p[j] = tmp;
		}
		for (int i = 0; i < 512; i++)
		{
			perm[i] = p[i & 255];
		}
	}

	public float Noise(float x)
	{
		int xi = Floor(x);
		float xf = x - xi;
		int X = xi & 255;
		float u = Fade(xf);
		float a = Grad(perm[X], xf);
		float b = Grad(perm[X + 1], xf - 1f);
		return Lerp(u, a, b) * 2f;
	}

	public float Noise(float x, float y)
	{
		int xi = Floor(x);
		int yi = Floor(y);
		float xf = x - xi;
		float yf = y - yi;
		int X = xi & 255;
		int Y = yi & 255;
		float u = Fade(xf);
		float v = Fade(yf);
		int a = perm[X] + Y;
		int b = perm[X + 1] + Y;
		float n00 = Grad(perm[a], xf, yf);
		float n10 = Grad(perm[b], xf - 1f, yf);
		float n01 = Grad(perm[a + 1], xf, yf - 1f);
		float n11 = Grad(perm[b + 1], xf - 1f, yf - 1f);
		return Lerp(v, Lerp(u, n00, n10), Lerp(u, n01, n11)) * 1.41421356f;
	}

	public float Noise(float x, float y, float z)
	{
		int xi = Floor(x);
		int yi = Floor(y);
		int zi = Floor(z);
		float xf = x - xi;
		float yf = y - yi;
		float zf = z - zi;
		int X = xi & 255;
		int Y = yi & 255;
		int Z = zi & 255;
		float u = Fade(xf);
		float v = Fade(yf);
		float w = Fade(zf);
		int a = perm[X] + Y;
		int aa = perm[a] + Z;
		int ab = perm[a + 1] + Z;
		int b = perm[X + 1] + Y;
		int ba = perm[b] + Z;
		int bb = perm[b + 1] + Z;
		float x0 = Lerp(u, Grad(perm[aa], xf, yf, zf), Grad(perm[ba], xf - 1f, yf, zf));
		float x1 = Lerp(u, Grad(perm[ab], xf, yf - 1f, zf), Grad(perm[bb], xf - 1f, yf - 1f, zf));
		float x2 = Lerp(u, Grad(perm[aa + 1], xf, yf, zf - 1f), Grad(perm[ba + 1], xf - 1f, yf, zf - 1f));
		float x3 = Lerp(u, Grad(perm[ab + 1], xf, yf - 1f, zf - 1f), Grad(perm[bb + 1], xf - 1f, yf - 1f, zf - 1f));
		return Lerp(w, Lerp(v, x0, x1), Lerp(v, x2, x3));
	}

	private static int Floor(float t)
	{
		return (int)Math.Floor(t);
	}

	private static float Fade(float t)
	{
		return t * t * t * (t * (t * 6f - 15f) + 10f);
	}

	private static float Lerp(float t, float a, float b)
	{
		return a + t * (b - a);
	}

	// Slope between -1 and 1 in steps of 1/8, never 0.
	private static float Grad(int hash, float x)
	{
		float g = ((hash & 7) + 1) / 8f;
		return ((hash & 8) == 0 ? g : -g) * x;
	}

	// One of 8 directions: the 4 axes and the 4 diagonals.
	private static float Grad(int hash, float x, float y)
	{
		switch (hash & 7)
		{
			case 0: return x;
			case 1: return -x;
			case 2: return y;
			case 3: return -y;
			case 4: return (x + y) * 0.70710678f;
			case 5: return (x - y) * 0.70710678f;
			case 6: return (-x + y) * 0.70710678f;
			default: return (-x - y) * 0.70710678f;
		}
	}

	// One of the 12 directions to the edges of a cube (4 of them twice, to use 16 hash values).
	private static float Grad(int hash, float x, float y, float z)
	{
		switch (hash & 15)
		{
			case 0: case 12: return x + y;
			case 1: case 13: return -x + y;
			case 2: return x - y;
			case 3: return -x - y;
			case 4: return x + z;
			case 5: return -x + z;
			case 6: return x - z;
			case 7: return -x - z;
			case 8: return y + z;
			case 9: case 14: return -y + z;
			case 10: return y - z;
			default: return -y - z;
		}
	}
}
