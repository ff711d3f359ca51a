// Int-sized enums of the device's imaging API, as its interface layouts use them. No file uses a
// member of them.
namespace Interop
{
    public enum ItemDescriptor { }

    public enum BufferRequest { }

    public enum ChannelSettings { }
}
