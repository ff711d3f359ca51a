// Int-sized enums of the device's imaging API, as its interface layouts use them. No file uses a
// member of them.
namespace i
{
    public enum ItemDescriptor { }
}

namespace j
{
    public enum BufferRequest { }
}

namespace k
{
    public enum ChannelSettings { }
}
