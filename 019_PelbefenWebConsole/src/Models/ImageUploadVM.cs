namespace Pelbefen.Web.Console.Models;

/// <summary>
/// The view model for image uploads
/// </summary>
public class ImageUploadVM {

  public const string RelativeImageCacheLocation = "/images/cache";
  public const string ImagePlaceholderPath = "/images/200.png";

  /// <summary>
  /// The Pelbefen object id this file relates to.
  /// </summary>
  public Guid DralaDexId { get; set; }
  /// <summary>
  /// The image id if there is an image to store on server side as file with this id as name.
  /// This is null if there is no image to display and no image let's the id be null as well, displaying also an image placeholder
  /// </summary>
  public Guid? ImageId { get; set; }
  /// <summary>
  /// the full or relative URL path of the image to display in the html img source attribute.
  /// If this is set it won't be replaced with imageID.
  /// </summary>
  public string ImageUrl { get; set; }


  /// <summary>
  /// The route path name to the corresponding controller
  /// </summary>
  public string ControllerName { get; set; }

  /// <summary>
  /// The route path name to the controller action managing upload requests
  /// </summary>
  public string ControllerActionName => "UploadFile";

  /// <summary>
  /// Controls the size class to use (determines max-height && max-width and layout) of the uploader area.
  /// </summary>
  public ImageContainerSize ContainerSize { get; set; }


  /// <summary>
  /// The container class for the image composition. Defaults to small-image-container.
  /// </summary>
  public string ImageContainerClassName => ContainerSize switch {
    ImageContainerSize.Small => "small-image-container",
    ImageContainerSize.Medium => "medium-image-container",
    ImageContainerSize.Large => "large-image-container",
    _ => "small-image-container"
  };

  /// <summary>
  /// Optional: The contextual label of the image.
  /// </summary>
  public string? Label { get; set; }

  /// <summary>
  /// An optional html control id this is controlling. If set the file is not being saved to fileserver, but passed back to the host controller as ChangeEvent.
  /// </summary>
  public string? HtmlControlId { get; set; }
  /// <summary>
  /// Starts with the placeholder image and the small size; ControllerName and DralaDexId stay
  /// unset.
  /// </summary>
  public ImageUploadVM() {
    ImageUrl = ImagePlaceholderPath;
    ContainerSize = ImageContainerSize.Small;
  }
  public ImageUploadVM(string controllerName, Guid dralaDexId, ImageContainerSize containerSize = ImageContainerSize.Small) {
    ImageUrl = ImagePlaceholderPath;
    ControllerName = controllerName;
    ContainerSize = containerSize;
    DralaDexId = dralaDexId;
  }
  /// <summary>
  /// Given imageId 1b2c..., ImageUrl becomes "/images/cache/1b2c..." in the default Guid format; a
  /// null id keeps ImageId null and shows the placeholder.
  /// </summary>
  public ImageUploadVM(Guid? imageId, string controllerName, Guid dralaDexId, ImageContainerSize containerSize = ImageContainerSize.Small, string label = "") {
    if (imageId.HasValue) {
      ImageId = imageId;
      ImageUrl = $"{RelativeImageCacheLocation}/{imageId}";
    } else {
      ImageUrl = ImagePlaceholderPath;
    }
    ControllerName = controllerName;
    ContainerSize = containerSize;
    DralaDexId = dralaDexId;
    // Label defaults to an empty string here, not null as in the other constructors.
    Label = label;
  }
}
