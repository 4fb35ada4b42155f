namespace NetGame { }
