/// <summary>
/// Dialog holding a single image path, given at construction and still settable afterwards.
/// </summary>
public class ZoomedImageDialog : IDialog
{
    public string ImagePath { get; set; }

    public ZoomedImageDialog(string imagePath)
    {
        ImagePath = imagePath;
    }
}
