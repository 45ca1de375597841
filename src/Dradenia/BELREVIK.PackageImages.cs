namespace BELREVIK.PackageImages
{
}
