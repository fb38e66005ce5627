/*
 * Sequential reader contract the query service uses to decode a reply field by field, in the order
 * the reply lays them out.
 */
namespace SteamQuery.Interface
{
    public interface IBufferReader
    {
        bool ReadBool();
        byte ReadByte();
        byte[] ReadBytes(int count);
        byte[] ReadBytesToNull();
        float ReadFloat();
        int ReadInt();
        long ReadLong();
        ushort ReadShort();
        string ReadString();
        string ReadString(int length);
        void Skip(int count);
    }
}
