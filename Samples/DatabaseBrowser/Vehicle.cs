using System.Drawing;
using System.Drawing.Imaging;
using Infralution.VirtualData;

namespace Infralution.Controls.VirtualTree.Samples.DatabaseBrowser
{
    // the model of the vehicle - must EXACTLY match database
    public enum Model { Ford, Holden, Toyota, Nissan };

    /// <summary>
    /// A Vehicle corresponds to a single row in a Vehicle recordset. This class defines its custom properties and methods.
    /// </summary>
    public class Vehicle : VirtualRecord
    {
        // The unique ID for this Vehicle
        public int ID
        {
            get {return (int)GetValue("ID");}
            set {SetValue("ID", value);}
        }

        // The number plate of this Vehicle
        public string NumberPlate
        {
            get { return (string)GetValue("NumberPlate"); }
            set { SetValue("NumberPlate", value); }
        }

        // The colour of this Vehicle
        public System.Drawing.Color Color
        {
            // Colours are stored as Win32 integers, so alpha is not kept across a save and reload.
            get { return ColorTranslator.FromWin32((int)GetValue("Color")); }
            set { SetValue("Color", ColorTranslator.ToWin32(value)); }
        }

        // The model of this vehicle
        public Model Model
        {
            get { return (Model)GetValue("Model"); }
            set { SetValue("Model", value); }
        }

        // The photo of this vehicle (null if not set)  
        public Image Photo
        {
            get
            {
                ADODB.Field field = Fields["Photo"];
                Image image = null;
                // An empty field means no photo, and null is returned.
                if (field.ActualSize > 0)
                {
                    // A Bitmap read from a stream needs that stream for its lifetime, so a copy that
                    // needs none is returned and the stream can be closed.
                    System.IO.MemoryStream mstream = new System.IO.MemoryStream((byte[])field.GetChunk(field.ActualSize));
                    Bitmap photo = new Bitmap(mstream);
                    image = new Bitmap(photo);
                    photo.Dispose();
                    mstream.Close();
                }
                return image;
            }
            set
            {       
                // The field is cleared first so AppendChunk writes into an empty value. A null
                // photo leaves the field empty. Update(false) then commits the change.
                Edit();
                ADODB.Field field = Fields["Photo"];
                field.Value = null;
                if (value != null)
                {
                    System.IO.MemoryStream mstream = new System.IO.MemoryStream();
                    // Copying into a new Bitmap lets an image of any format be saved as JPEG. The
                    // stored photo is re-encoded and therefore lossy.
                    Bitmap image = new Bitmap(value);
                    image.Save(mstream, ImageFormat.Jpeg);
                    field.AppendChunk(mstream.ToArray());
                    image.Dispose();
                    mstream.Close();
                }
                Update(false);
            }
        }

        // A recordset of incidents relating to this vehicle
        private IncidentRecordset _incidents = null;

        public IncidentRecordset Incidents
        {
            get 
            { 
                // create the recordset on demand
                if (_incidents == null)
                {
                    // Built on first access and cached for this Vehicle object, so the query runs
                    // only once per vehicle.
                    _incidents = new IncidentRecordset(this);
                }
                return _incidents; 
            }
        }
    }
}
