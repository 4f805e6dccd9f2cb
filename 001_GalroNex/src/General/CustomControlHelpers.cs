namespace GalroNex.General {
}
