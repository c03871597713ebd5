// Stand-in for the FMOD low-level API types the scripts name (namespace FMOD): RESULT and VECTOR.
namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE,
    }

    public struct VECTOR
    {
        public float x, y, z;
    }
}
