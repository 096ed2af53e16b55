// Stands in for the ZXing binding: namespace ZXing.QrCode, imported by the app though none of its types is used.
namespace ZXing.QrCode
{
    public class QRCodeReader { }
}
